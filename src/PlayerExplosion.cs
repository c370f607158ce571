/*
 * Handles a player's death effect. Explode spawns explosion_prefab, removes it after
 * explosion_duration through a coroutine, plays the sound at the camera, and hides the player
 * without destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerExplosion : MonoBehaviour
{
    public float explosion_duration = 1f;
    public AudioClip explosion_sound;
    public GameObject explosion_prefab;
    MeshRenderer meshRenderer;
    SpriteRenderer spriteRenderer;
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        meshRenderer = this.GetComponent<MeshRenderer>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody>();
    }

    public void Explode()
    {
        GameObject explosion = Instantiate(explosion_prefab, transform.position, transform.rotation);
        StartCoroutine(HandleExplosion(explosion));
        AudioSource.PlayClipAtPoint(explosion_sound, Camera.main.transform.position);
        FakeDestroyPlayer();
    }
    IEnumerator HandleExplosion(GameObject explosion)
    {
        yield return new WaitForSeconds(explosion_duration);
        Destroy(explosion);
    }

    /// <summary>
    /// Only one renderer is hidden, with the sprite renderer taking precedence. The rigidbody is
    /// stopped and made kinematic so physics no longer moves it. Start must have cached these
    /// components first.
    /// </summary>
    void FakeDestroyPlayer()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = false;
        }
        else if (meshRenderer != null)
        {
            meshRenderer.enabled = false;
        }
        rb.velocity = new Vector3();
        rb.isKinematic = true;
    }

}
