using UnityEngine;

public class LaserBehavior : MonoBehaviour
{
    Vector3 initial_velocity;
    /// <summary>
    /// Lifetime cap so a laser that stays near the centre is still removed.
    /// </summary>
    float safe_time_to_destroy = 20.0f;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, this.safe_time_to_destroy);
    }

    void Update()
    {
        // destroy if it's far from center based on camera center
        if (Vector2.Distance(this.transform.position, Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f))) > MakeMapBorder.diagonal / 2)
        {
            Destroy(this.gameObject);
        }
    }
}
