/*
 * Lets a player collect bomb powerups and set off explosions. A trigger with an unshot powerup
 * destroys it and sets has_bomb, and Explode replaces a given object with a timed explosion while
 * briefly raising the Damage component's blast immunity.
 */
using UnityEngine;
using System.Collections;

public class BombExplosion : MonoBehaviour {

    public AudioClip explosion_sound;
    public AudioClip pickup_sound;
    public GameObject explosion_prefab;
    Damage damage;
    public bool has_bomb = false;
    public bool has_bomb_out = false;

    // Use this for initialization
    void Start () {
        // Invulnerability uses this cached reference, so Explode must not run before Start.
        damage = GetComponent<Damage>();
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnTriggerEnter(Collider other)
    {
        // Powerups whose is_shot is true are ignored here.
        if (other.gameObject.CompareTag("bomb_powerup") && other.GetComponent<BombBehavior>().is_shot == false)
        {
            Destroy(other.gameObject);
            AudioSource.PlayClipAtPoint(pickup_sound, Camera.main.transform.position);
            has_bomb = true;
        }
    }

    public void Explode(GameObject other)
    {
        // Immunity is raised before the explosion is spawned and lasts 1.2 s, outliving the 1.0 s
        // explosion object by 0.2 s.
        StartCoroutine(Invulnerability());
        GameObject explosion_object = Instantiate(explosion_prefab, other.transform.position, other.transform.rotation);
        StartCoroutine(HandleExplosion(explosion_object));

        AudioSource.PlayClipAtPoint(explosion_sound, Camera.main.transform.position);

        // Destroy takes effect at the end of the frame, after other's position and rotation were
        // already read for the explosion.
        Destroy(other);
    }

    IEnumerator HandleExplosion(GameObject explosion)
    {
        yield return new WaitForSeconds(1.0f);
        Destroy(explosion);
    }

    IEnumerator Invulnerability()
    {
        damage.immune_to_blast = true;
        yield return new WaitForSeconds(1.2f);
        damage.immune_to_blast = false;
    }
}
