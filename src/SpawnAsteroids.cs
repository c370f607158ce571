/*
 * Spawns asteroids just outside view and sends them across the map. One loop spawns at random
 * intervals toward random map spots. A second loop starts after 20 seconds and repeatedly targets
 * the runaway leader's ship, as reported by GameManager. Both loops keep going while a session is
 * active or spawnActive is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnAsteroids : MonoBehaviour
{
    public bool spawnActive;
    public GameObject asteroid_prefab;
    private float spawn_delay = 1f;
    private float random_range = 5f;

    /// <summary>
    /// Set to the map diagonal, the square root of width squared plus height squared. It is
    /// recalculated on every spawn so map size changes are picked up. For example, width 40 and
    /// height 30 give a distance of 50.
    /// </summary>
    public static float min_dist;

    // Start is called before the first frame update
    void Start()
    {

        //minimum distance an asteroid should ALWAYS be from center of map, otherwise viewable by players
        min_dist = Mathf.Sqrt(Mathf.Pow(MakeMapBorder.width, 2) + Mathf.Pow(MakeMapBorder.height, 2));

        // Untargeted spawning, and the Vector2.zero target is not used.
        StartCoroutine(SpawnAsteroidRoutine(false, Vector2.zero));
        StartCoroutine(TargetRunawayWinner());
    }

    void SpawnAsteroid(bool should_target_player, Vector2 target_position)
    {
        min_dist = Mathf.Sqrt(Mathf.Pow(MakeMapBorder.width, 2) + Mathf.Pow(MakeMapBorder.height, 2));

        Vector3 random_dir = Random.insideUnitCircle;

        // A nearly zero direction would make the magnitude below close to zero and blow up the
        // division, so it is replaced with a small diagonal.
        if (Mathf.Abs(random_dir.x) < .0001 && Mathf.Abs(random_dir.y) < .0001)
        {
            random_dir.x = 0.1f;
            random_dir.y = 0.1f;
        }

        //create unit vector w/magnitude of circle space 
        float magnitude = Mathf.Sqrt(Mathf.Pow(random_dir.x, 2) + Mathf.Pow(random_dir.y, 2));

        Vector2 camera_center = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));

        Vector3 spawn_center = new Vector3(camera_center.x, camera_center.y, -0.5f);

        // Dividing by the vector's own length and multiplying by min_dist puts the spawn exactly
        // min_dist from the camera centre, in a random direction.
        random_dir = spawn_center + (random_dir * (min_dist / magnitude));

        random_dir.z = -0.5f;

        // Only the z angle is kept, so the asteroid turns within the playfield plane.
        Vector3 random_angle = Random.rotation.eulerAngles;
        random_angle.x = 0;
        random_angle.y = 0;

        var instance = Instantiate(asteroid_prefab, random_dir, Quaternion.Euler(random_angle));
        if (!should_target_player)
        {
            instance.GetComponent<AsteroidMovement>().GoToRandomMapLocation();
        }
        else
        {
            instance.GetComponent<AsteroidMovement>().GoToMapLocation(target_position);
        }
    }

    IEnumerator SpawnAsteroidRoutine(bool should_target_player, Vector2 target_position)
    {
        // The condition is checked before each wait, so one more asteroid can still appear after
        // the session ends.
        while (GameManager.game_in_session == true || spawnActive)
        {
            yield return new WaitForSeconds(spawn_delay + Random.Range(0, random_range));
            SpawnAsteroid(should_target_player, target_position);
        }
    }

    IEnumerator TargetRunawayWinner()
    {
        //Wait 20 seconds to start, players start off in the middle of game so they always come under fire
        yield return new WaitForSeconds(20);
        while (GameManager.game_in_session == true || spawnActive)
        {
            GameManager gameManager = GameObject.FindWithTag("game_manager").GetComponent<GameManager>();
            string runaway_winner_tag = gameManager.GetRunawayWinner();
            // GameManager reports "None" when there is no runaway winner, and then this round
            // spawns nothing.
            if (runaway_winner_tag != "None")
            {
                GameObject player = GameObject.FindWithTag(runaway_winner_tag);
                if (player != null)
                {
                    SpawnAsteroid(true, player.transform.position);
                }

            }
            // Targeted asteroids come every 0.25 to 3 seconds while someone is running away with
            // the game.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 3f));
        }
    }
}
