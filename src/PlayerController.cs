/*
 * Each frame binds this player to the InControl device at index playerNum, or to null while fewer
 * devices are connected.
 */
using UnityEngine;
using InControl;
public class PlayerController : MonoBehaviour
{
    public int playerNum;

    public UnityInputDevice controller;


    void Update() {
        if (InputManager.Devices.Count > playerNum) {
            controller = (UnityInputDevice)InputManager.Devices[playerNum];
            return;
        }
        controller = null;
    
    }


}
