/*
 * Spins its object every frame around one chosen local axis at a fixed rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{

    public enum Rotation { x, y, z };
    public Rotation rotation;

    public int rotation_rate = 180;

    // Update is called once per frame
    void Update()
    {

        if (rotation == Rotation.x)
        {

            // Scaling by Time.deltaTime makes rotation_rate degrees per second, so the default 180
            // gives a half turn each second at any frame rate.
            transform.Rotate(rotation_rate * Time.deltaTime, 0, 0);
        }
        else if (rotation == Rotation.y)
        {
            transform.Rotate(0, rotation_rate * Time.deltaTime, 0);
        }
        else if (rotation == Rotation.z)
        {
            transform.Rotate(0, 0, rotation_rate * Time.deltaTime);
        }
    }
}
