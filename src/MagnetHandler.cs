/*
 * Gives the player a timed coin magnet. Touching a magnet_powerup sets has_magnet for
 * powerup_magnet_duration seconds, and while it is set, Update drags every coin-tagged object
 * within max_range toward this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagnetHandler : MonoBehaviour {
    public float powerup_magnet_duration = 11f;
    bool has_magnet;

    public float max_range = 10f;
    public float acceleration = 1f;
    public AudioClip pickup_sound;

    // Update is called once per frame
    void Update () {
        if (has_magnet) {
            GameObject[] coins_in_scene = GameObject.FindGameObjectsWithTag ("coin");
            foreach (GameObject coin in coins_in_scene) {
                float distance_to_coin =
                    Vector3.Distance (this.transform.position, coin.transform.position);

                if (distance_to_coin < max_range) {
                    // Speed rises as coins get closer: with acceleration 1, a coin 9.9 away moves
                    // at 0.1 per second and one 0.9 away at 1. The 0.1 keeps the divisor above
                    // zero when a coin sits on the player.
                    float speed = acceleration / (distance_to_coin + 0.1f);
                    float speedFrame = speed * Time.deltaTime;
                    // MoveTowards stops at the target, so a fast step cannot overshoot.
                    coin.transform.position =
                        Vector3.MoveTowards (coin.transform.position,
                            this.transform.position, speedFrame);
                }
            }
        }

    }
    private void OnTriggerEnter (Collider other) {
        if (other.gameObject.CompareTag ("magnet_powerup")) {
            StartCoroutine (TemporaryMagnet (powerup_magnet_duration));
            AudioSource.PlayClipAtPoint (pickup_sound, Camera.main.transform.position);
            Destroy (other.gameObject);
        }
    }

    IEnumerator TemporaryMagnet (float powerup_magnet_duration) {
        has_magnet = true;
        yield return new WaitForSeconds (powerup_magnet_duration);
        has_magnet = false;
    }

}
