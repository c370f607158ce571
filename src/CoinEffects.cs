/*
 * Flings a spawned coin in a random direction and stops it after a short time, giving a brief
 * scatter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class CoinEffects : MonoBehaviour {

    float travel_time = 0.25f;
	// Use this for initialization
	void Start () {
        if(SceneManager.GetActiveScene().name == "Intro") {
            travel_time = 0.05f;
        }

        Vector2 direction = FireLaser.AvoidRandomZero(Random.insideUnitCircle);
        float magnitude = 15.0f;

        GetComponent<Rigidbody>().velocity = direction * magnitude;
        StartCoroutine(StopCoin());
    }

    IEnumerator StopCoin()
    {
        // At 15 units/s per unit of direction, 0.25 s covers at most 3.75 units; the Intro's 0.05
        // s gives 0.75.
        yield return new WaitForSeconds(travel_time);
        GetComponent<Rigidbody>().velocity = Vector2.zero;
    }
}
