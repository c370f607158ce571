using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using InControl;

/*
 * Description: Contains logic to transition to the ready-up screen when a player presses any button.
 */
public class TitleManager : MonoBehaviour
{
    List<UnityInputDevice> controllers = new List<UnityInputDevice>();

	// Use this for initialization
	private void Start ()
    {
        // Four slots are pre-filled so that controllers[i] can be assigned by index, one per
        // device InputManager reports; Update adds a slot for each device past four.
        controllers.Add(null);
        controllers.Add(null);
        controllers.Add(null);
        controllers.Add(null);

    }
	
	// Update is called once per frame
	private void Update ()
    {
        // Load the ready-up scene when any button is pressed on a controller.
        for (int i = 0; i < InputManager.Devices.Count; i++)
        {
            if (i == controllers.Count)
            {
                controllers.Add(null);
            }
            controllers[i] = (UnityInputDevice)InputManager.Devices[i];

            if(controllers[i].AnyButton)
                SceneManager.LoadScene("ReadyUp");
        }

        // Checks for keyboard / mouse input.
        if (Input.anyKey)
        {
            // Catches keyboard and mouse input, which the device loop does not cover.
            SceneManager.LoadScene("ReadyUp");
        }
	}
}
