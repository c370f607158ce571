/*
 * A pickup that, when any of the four player ships touches it, fires a ring of that player's
 * coloured shots outward from its own position and then removes itself. The player is recognised
 * by collider tag, and anything else touching it is ignored.
 */
using UnityEngine;

public class RadialShot : MonoBehaviour
{

    public int NumberOfShots = 8;

    public GameObject redShot;
    public GameObject blueShot;
    public GameObject greenShot;
    public GameObject orangeShot;

    public AudioClip laserSound;

    private float angleIncrement;

    private float laserSpeed = 35f;

    // Start is called before the first frame update
    void Start()
    {
        // Computed once at startup, so changing NumberOfShots later has no effect. With the
        // default of 8 the step is 45 degrees.
        angleIncrement = 360f / NumberOfShots;
    }

    void OnTriggerEnter(Collider coll)
    {
        GameObject shot;
        if (coll.tag == "red_player")
        {
            shot = redShot;
        }
        else if (coll.tag == "blue_player")
        {
            shot = blueShot;
        }
        else if (coll.tag == "green_player")
        {
            shot = greenShot;
        }
        else if (coll.tag == "orange_player")
        {
            shot = orangeShot;
        }
        else
        {
            return;
        }

        AudioSource.PlayClipAtPoint(laserSound, Camera.main.transform.position);

        // With a 45 degree step the shots leave at 0, 45, 90 and so on up to 315. The 360 itself
        // is excluded so the first shot isn't doubled.
        for (float angle = 0; angle < 360; angle += angleIncrement)
        {
            GameObject laser = Instantiate(shot, transform.position, Quaternion.Euler(0, 0, angle));
            // Each shot is rotated only around z, so its local right axis points along the ring
            // angle in the XY plane.
            laser.GetComponent<Rigidbody>().velocity = laser.transform.right * laserSpeed;
        }

        // The pickup is single use.
        Destroy(gameObject);
    }
}
