/*
 * Resolves laser hits: a laser that touches a smaller laser destroys it, two lasers of equal scale
 * magnitude destroy this one, and hitting a wall destroys this laser.
 */
using UnityEngine;

public class LaserCollisions : MonoBehaviour
{
     Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("laser") || other.gameObject.CompareTag("fully_charged_laser"))
        {
            // Size is compared by localScale magnitude; this branch leaves a larger incoming laser
            // alone.
            if (other.gameObject.GetComponent<Transform>().localScale.magnitude < GetComponent<Transform>().localScale.magnitude)
            {
                Destroy(other.gameObject);
            }
            if (Mathf.Abs(other.gameObject.GetComponent<Transform>().localScale.magnitude - GetComponent<Transform>().localScale.magnitude) < Mathf.Epsilon)
            {
                Destroy(gameObject);
            }
        }
        else if (other.gameObject.CompareTag("wall"))
        {
            Destroy(gameObject);
        }
    }
}
