/*
 * Pulses its object's scale between its starting scale and TargetScale forever. Each frame it
 * lerps toward the current goal and flips direction when it arrives.
 */
using UnityEngine;

public class ScoreZoneEffects : MonoBehaviour
{
    public Vector3 TargetScale = new Vector3(3f, 3f, 1f);
    private Vector3 NormalScale;

    public float speed = 20f;

    private bool go_to_target = true;

    // Start is called before the first frame update
    void Start()
    {
        NormalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (go_to_target == true)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, TargetScale, speed * Time.deltaTime);
            // Lerping never reaches the goal exactly. The flip still happens because Unity's
            // Vector3 equality treats very close values as equal. At 60 fps, a speed of 20 moves
            // about a third of the remaining gap per frame.
            if (transform.localScale == TargetScale)
            {
                go_to_target = false;
            }
        }

        else
        {
            transform.localScale = Vector3.Lerp(transform.localScale, NormalScale, speed * Time.deltaTime);
            if (transform.localScale == NormalScale)
            {
                go_to_target = true;
            }
        }
    }
}
