/*
 * Reverses the velocity of any object that enters its trigger, which requires that object to have
 * a Rigidbody.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Vector3 original_dir = other.gameObject.GetComponent<Rigidbody>().velocity;
        other.gameObject.GetComponent<Rigidbody>().velocity = original_dir * -1f;
    }
}
