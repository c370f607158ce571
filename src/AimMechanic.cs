/*
 * Draws an aim line from this object while its controller holds Action1 during a session: Update
 * sets the line's start point and visibility each frame, and FixedUpdate moves its end to whatever
 * a ray along the movement direction hits.
 */
using UnityEngine;

public class AimMechanic : MonoBehaviour {

	void Update () {
        InControl.UnityInputDevice controller = GetComponent<PlayerController>().controller;

        if (controller != null &&
            GameManager.game_in_session &&
            controller.GetControl(InControl.InputControlType.Action1))
        {
            GetComponent<LineRenderer>().SetPosition(0, transform.position);
            GetComponent<LineRenderer>().enabled = true;
        }
        else
        {
            GetComponent<LineRenderer>().enabled = false;
        }
    }

    void FixedUpdate()
    {
        RaycastHit hit;
        // On a miss the end point is left where the last hit put it.
        if (Physics.Raycast(transform.position, GetComponent<PlayerMovement>().GetMovmentDirection(), out hit))
        {
            GetComponent<LineRenderer>().SetPosition(1, hit.point);
            
        }
    }

}
