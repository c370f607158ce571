/*
 * Makes the object it is on jump to a random on-screen spot every 5 to 9 seconds, except in the
 * Intro scene. Each jump shrinks it, spawns a particle burst, moves it and grows it back. The
 * sphere collider is off for the whole effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class ScoreShipMovement : MonoBehaviour
{
    public GameObject effect_prefab;
    private float location_movement_delay = 5f;

    void Start()
    {
        // In the Intro scene no coroutine starts, so the object stays put there.
        if (SceneManager.GetActiveScene().name  != "Intro")
        {
            StartCoroutine(ChangeLocation());
        }
    }

    IEnumerator ChangeLocation()
    {
        while (true)
        {
            // The integer overload of Random.Range excludes the maximum, so the extra delay is 0
            // to 4 whole seconds.
            yield return new WaitForSeconds(location_movement_delay + Random.Range(0, 5));
            Vector3 next_location = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.1f, 0.9f), Random.Range(0.1f, 0.9f), -60));
            // The viewport point is picked within 10% to 90% of each axis so the object doesn't
            // land on the screen edge. Depth is then fixed at 0.7.
            next_location.z = 0.7f;
            StartCoroutine(TeleportEffect(next_location));
        }
    }

    IEnumerator TeleportEffect(Vector3 next_location)
    {
        // The collider is disabled first, so nothing can touch the object while it is shrunk and
        // moving.
        GetComponent<SphereCollider>().enabled = false;

        float effect_duration = 0.5f;

        Vector3 target_scale = transform.localScale;
        Vector3 original_scale = target_scale;
        target_scale *= 0.001f;
        float frequency = 0.05f;
        float step = 0.25f;

        GameObject particle_effect = Instantiate(effect_prefab, transform.position, Quaternion.Euler(0, 0, 0));
        ParticleSystem parts = particle_effect.GetComponent<ParticleSystem>();
        float particle_duration = parts.duration + parts.startLifetime;
        // The particle object is destroyed at half of its duration plus start lifetime, which cuts
        // the burst short.
        Destroy(particle_effect, particle_duration / 2);

        // Each pass waits 0.025 s and covers a quarter of the remaining distance. About 20 passes
        // over 0.5 s leave roughly 0.75^20, or about 0.3%, of the original scale.
        for (float i = 0; i < effect_duration; i += effect_duration * frequency)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, target_scale, step);
            yield return new WaitForSeconds(effect_duration * frequency);
        }

        gameObject.transform.position = next_location;

        for (float i = 0; i < effect_duration; i += effect_duration * frequency)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, original_scale, step);
            yield return new WaitForSeconds(effect_duration * frequency);
        }
        // A lerp never quite arrives, so the scale is snapped back to exactly the original.
        transform.localScale = original_scale;

        GetComponent<SphereCollider>().enabled = true;
    }
}
