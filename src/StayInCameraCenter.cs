/*
 * Every physics step, snaps its object to the point at the centre of the main camera's view, with
 * z fixed at -0.5.
 */
using UnityEngine;

public class StayInCameraCenter : MonoBehaviour
{

    private void FixedUpdate()
    {
        Vector3 current_center_in_space = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, -60));
        current_center_in_space.z = -0.5f;
        transform.position = current_center_in_space;
    }
}
