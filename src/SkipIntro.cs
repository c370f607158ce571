/*
 * Leaves the intro for the Main scene as soon as any connected controller presses Menu or the
 * keyboard Space key is held. The devices are polled each frame through InControl's InputManager.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SkipIntro : MonoBehaviour
{
    List<UnityInputDevice> controllers = new List<UnityInputDevice>();

    void Start()
    {
        // Four empty slots are prepared up front, and the list grows in Update when more devices
        // are connected.
        controllers.Add(null);
        controllers.Add(null);
        controllers.Add(null);
        controllers.Add(null);
    }
    void Update()
    {
        var inputDeviceCount = InputManager.Devices.Count;
        for (int i = 0; i < inputDeviceCount; i++)
        {

            // A new slot is added only when the index reaches the end of the list, so it always
            // has room for the current device.
            if (i == controllers.Count)
            {
                controllers.Add(null);
            }
            // The cast assumes every connected device is a UnityInputDevice.
            controllers[i] = (UnityInputDevice)InputManager.Devices[i];
            if (controllers[i].MenuWasPressed)
            {
                SceneManager.LoadScene("Main");
            }

        }

        // provide keyboard check for start game 
        if (Input.GetKey(KeyCode.Space))
        {
            SceneManager.LoadScene("Main");
        }
    }
}
