/*
 * A score zone that banks a player ship's coins. Score runs on entry, or while the ship stays
 * inside, but only during a game session and only when the ship carries more than one coin. In the
 * Intro scene, entering always plays the effect without changing the score.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ScoreZoneCollisions : MonoBehaviour
{
    public AudioClip score_sound;
    public GameObject scoreparticlesysytem_prefab;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("red_player") == true
            || other.gameObject.CompareTag("blue_player") == true
            || other.gameObject.CompareTag("orange_player") == true
            || other.gameObject.CompareTag("green_player") == true)
        {
            // Check if a game is in progress to earn points
            if ((GameManager.game_in_session == true && other.gameObject.GetComponent<Inventory>().GetCoinCount() > 1)
                || SceneManager.GetActiveScene().name == "Intro")
            {
                Score(other);
            }
        }
    }

    /// <summary>
    /// Unlike entry, staying inside never triggers Score in the Intro scene. It scores again
    /// whenever the ship's coin count climbs back above one while it stays in the zone.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("red_player") == true
            || other.gameObject.CompareTag("blue_player") == true
            || other.gameObject.CompareTag("orange_player") == true
            || other.gameObject.CompareTag("green_player") == true) { 
            // Check if a game is in progress to earn points
            if (GameManager.game_in_session == true && other.gameObject.GetComponent<Inventory>().GetCoinCount() > 1)
            {
                Score(other);
            }
        }
    }

    /// <summary>
    /// Score is always followed by a coin reset. That reset is what stops repeated stay callbacks
    /// from scoring the same coins twice.
    /// </summary>
    private void Score(Collider other)
    {
        //spawn partice system on ship model
        Instantiate(scoreparticlesysytem_prefab, transform.position, Quaternion.Euler(0, 0, 0));

        //play sound
        AudioSource.PlayClipAtPoint(score_sound, Camera.main.transform.position);

        //Update score
        if (SceneManager.GetActiveScene().name != "Intro")
        {
            // Skipped in the Intro scene, so there the zone only shows its effects and clears the
            // coins.
            other.gameObject.GetComponent<Inventory>().CallUpdateScore();
        }


        //reset coin count
        other.gameObject.GetComponent<Inventory>().ResetCoinCount();
    }
}
