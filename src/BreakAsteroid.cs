/*
 * Breaks an asteroid into flying debris with a sound when it is hit by a laser or touched by an
 * invincible player. Collision, trigger enter and trigger stay all lead to BreakUpAsteroid, which
 * lets only the first call per asteroid take effect.
 */
using UnityEngine;

public class BreakAsteroid : MonoBehaviour {

    public GameObject asteroid_prefab;
    public GameObject asteroid_debris_prefab;
    public AudioClip asteroid_breakup_sound;
    public AudioClip asteroid_destroyed_sound;

    bool broke_asteroid = false;
    float large_asteroid_dimension = 1.5f;

    void OnCollisionEnter(Collision coll)
    {
        string tag = coll.gameObject.tag;

        // Contains matches any tag with "player" in it, not only the exact tag.
        if (tag.Contains("player") && coll.gameObject.GetComponent<Invincibiity>().IsInvincible()) 
        {
            BreakUpAsteroid(coll.collider);
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.CompareTag("laser") || coll.gameObject.CompareTag("fully_charged_laser")) 
        {
            BreakUpAsteroid(coll);
        }

        if (coll.gameObject.tag.Contains("player") && 
            coll.gameObject.GetComponent<Invincibiity>().IsInvincible())
        {
            BreakUpAsteroid(coll);
        }
    }

    /// <summary>
    /// Catches a player who turns invincible while already overlapping, which enter callbacks would
    /// miss.
    /// </summary>
    void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.tag.Contains("player") &&
            coll.gameObject.GetComponent<Invincibiity>().IsInvincible())
        {
            BreakUpAsteroid(coll);
        }
    }

    void BreakUpAsteroid(Collider collider)
    {
        // Several callbacks can arrive before the deferred Destroy runs, and this flag keeps
        // debris and sound from repeating.
        if (broke_asteroid == false)
        {
            broke_asteroid = true;
            // Only a "laser" is consumed; a "fully_charged_laser" is left alive.
            if (collider.gameObject.CompareTag("laser"))
            {
                Destroy(collider.gameObject);
            }

            AsteroidDestructionEffect();
            AudioSource.PlayClipAtPoint(asteroid_destroyed_sound, Camera.main.transform.position);
           
            Destroy(gameObject);
        }
    }

    void AsteroidDestructionEffect()
    {
        // The integer overload excludes the upper bound, so 3 to 7 pieces are spawned.
        int debris_number = Random.Range(3, 8);
        for(int i = 0; i < debris_number; ++i) { 
            GameObject asteroid_debris = Instantiate(asteroid_debris_prefab, transform.position, transform.rotation);
            // Speeds are integers 15 to 24 scaled by a vector shorter than 1, all in the XY plane.
            asteroid_debris.GetComponent<Rigidbody>().velocity =
                Random.insideUnitCircle * Random.Range(15, 25);
        }
    }
}
