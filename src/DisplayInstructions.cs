/*
 * Each frame, swaps between a short controls hint and the full button instructions, showing the
 * instructions only while down is held on the d-pad.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class DisplayInstructions : MonoBehaviour {

    public GameObject xButton;
    public GameObject aButton;
    public GameObject leftStick;
    public GameObject dPad;
    public GameObject controlsText;

    // Update is called once per frame
    void Update () {
        // ActiveDevice is the most recently used controller, so any player holding down shows the
        // instructions.
        if (InputManager.ActiveDevice.GetControl(InControl.InputControlType.DPadDown))
        {
            dPad.GetComponent<Image>().enabled = false;
            controlsText.GetComponent<Text>().enabled = false;

            xButton.GetComponent<Image>().enabled = true;
            aButton.GetComponent<Image>().enabled = true;
            leftStick.GetComponent<Image>().enabled = true;

            GetComponent<Text>().enabled = true;
            // Returning here keeps the hiding block below from undoing the panel in the same
            // frame.
            return;
        }
        GetComponent<Text>().enabled = false;
        xButton.GetComponent<Image>().enabled = false;
        aButton.GetComponent<Image>().enabled = false;
        leftStick.GetComponent<Image>().enabled = false;
        dPad.GetComponent<Image>().enabled = true;
        controlsText.GetComponent<Text>().enabled = true;
    }
}
