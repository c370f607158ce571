/*
 * When the ship carrying this component touches an object tagged as a rapid-fire powerup, it plays
 * the pickup sound at the camera and destroys that powerup object.
 */
using UnityEngine;

public class RapidFire : MonoBehaviour
{
    public float powerup_rapidfire_duration = 11f;

    public AudioClip pickup_sound;

    private FireLaser laser;

    // Start is called before the first frame update
    void Start()
    {
        laser = GetComponent<FireLaser>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("rapidfire_powerup") == true)
        {

            AudioSource.PlayClipAtPoint(pickup_sound, Camera.main.transform.position);

            Destroy(other.gameObject); //destroy powerup
        }
    }
}
