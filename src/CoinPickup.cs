/*
 * Collects coins the player touches, adding them to the Inventory only while the player is not
 * ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CoinPickup : MonoBehaviour {

    public AudioClip coin_pickup_sound;

    void OnTriggerEnter(Collider other)
    {
        // Outside a session pickups are skipped, except in the Intro scene.
        if (!GameManager.game_in_session && SceneManager.GetActiveScene().name != "Intro")
        {
            return;
        }

        if (other.gameObject.CompareTag("coin"))
        {
            if (!GetComponent<PlayerReady>().ready)
            {
                AudioSource.PlayClipAtPoint(coin_pickup_sound, Camera.main.transform.position);
                GetComponent<Inventory>().AddCoin();
                // Pickup statistics are counted only in the Main scene.
                if(SceneManager.GetActiveScene().name == "Main") {
                    GetComponent<Inventory>().stats.coins_picked_up++;
                }
            }
            // The coin is destroyed even for a ready player, who gains nothing from it.
            Destroy(other.gameObject);

        }
    }
}
