/*
 * Spawns the four players and respawns each one after it is destroyed. SpawnAllPlayers places all
 * four at fixed viewport points. Update notices a destroyed player and starts SpawnPlayer, which
 * shows a coloured spiral at that point, waits a delay from GetSpawnTime, then instantiates the
 * prefab again. The per-colour dead flags keep one respawn in flight per player, and
 * GetPlayerLocations reports positions to other components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawnManager : MonoBehaviour
{
    public ScoreManager sm;
    public GameObject spawn_spiral;
    public float spawn_delay = 3f;
    public float minimum_spawn_delay = 1f;
    /// <summary>
    /// Starting spawn points, replaced by camera-derived points in SpawnAllPlayers and SpawnPlayer.
    /// </summary>
    Vector3 red_player_spawn = new Vector3(-25f, 7f, -.5f);
    Vector3 blue_player_spawn = new Vector3(25f, 7f, -.5f);
    Vector3 green_player_spawn = new Vector3(-25f, -7f, -.5f);
    Vector3 orange_player_spawn = new Vector3(25f, -7f, -.5f);

    public GameObject red_player_prefab, blue_player_prefab, green_player_prefab, orange_player_prefab;
    /// <summary>
    /// Static, so every instance of this component sees the same four players; a destroyed player
    /// compares equal to null.
    /// </summary>
    static GameObject red_player, blue_player, green_player, orange_player;
    /// <summary>
    /// These start as true so Update does not respawn anyone before SpawnAllPlayers has run.
    /// </summary>
    bool red_dead = true, blue_dead = true, green_dead = true, orange_dead = true;

    float time_before_autodestroy = 5.0f;

    /// <summary>
    /// Always returns four entries in red, blue, green, orange order, using a player's spawn point
    /// while that player is missing; z is dropped in the conversion to Vector2.
    /// </summary>
    public List<Vector2> GetPlayerLocations() {
        List<Vector2> toReturn = new List<Vector2>();
        if (red_player != null) {
            toReturn.Add(red_player.transform.position);
        }
        else {
            toReturn.Add(red_player_spawn);
        }

        if (blue_player != null) {
            toReturn.Add(blue_player.transform.position);
        }
        else {
            toReturn.Add(blue_player_spawn);
        }

        if (green_player != null) {
            toReturn.Add(green_player.transform.position);
        }
        else {
            toReturn.Add(green_player_spawn);
        }

        if (orange_player != null) {
            toReturn.Add(orange_player.transform.position);
        }
        else {
            toReturn.Add(orange_player_spawn);
        }

        return toReturn;
    }

    // Start is called before the first frame update
    void Start()
    {


        SpawnAllPlayers();
    }

    public void SpawnAllPlayers()
    {
        // Viewport (0.25, 0.75) is the upper-left quarter point of the view; z is then fixed at
        // -0.5 for every player.
        red_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.75f, -60f));
        red_player_spawn.z = -.5f;
        red_player = Instantiate(red_player_prefab, red_player_spawn, red_player_prefab.transform.rotation);
        

        blue_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.75f, -60f));
        blue_player_spawn.z = -.5f;
        blue_player = Instantiate(blue_player_prefab, blue_player_spawn, blue_player_prefab.transform.rotation);
        

        green_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.25f, -60f));
        green_player_spawn.z = -.5f;
        green_player = Instantiate(green_player_prefab, green_player_spawn, green_player_prefab.transform.rotation);
       

        orange_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.25f, -60f));
        orange_player_spawn.z = -.5f;
        orange_player = Instantiate(orange_player_prefab, orange_player_spawn, orange_player_prefab.transform.rotation);

        // Cleared only after all four players exist, which enables Update's death checks.
        red_dead = false;
        blue_dead = false;
        green_dead = false;
        orange_dead = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is set before the coroutine starts, so the same death starts just one respawn;
        // SpawnPlayer clears it once the new player exists.
        if (red_player == null && !red_dead) {
            red_dead = true;
            StartCoroutine(SpawnPlayer(red_player_prefab));
        }
        if (blue_player == null && !blue_dead) {
            blue_dead = true;
            StartCoroutine(SpawnPlayer(blue_player_prefab));
        }

        if (green_player == null && !green_dead) {
            green_dead = true;
            StartCoroutine(SpawnPlayer(green_player_prefab));
        }
        if (orange_player == null && !orange_dead) {
            orange_dead = true;
            StartCoroutine(SpawnPlayer(orange_player_prefab));
        }
    }

    /// <summary>
    /// Returns spawn_delay when there is no ScoreManager and minimum_spawn_delay while the highest
    /// score is 0. Otherwise it scales the delay by the player's share of the top score.
    /// </summary>
    float GetSpawnTime(GameObject player_prefab) {
        
        float delay_time = spawn_delay;
        if (sm == null) {
            return delay_time;
        }
        if (sm.HighestScore() == 0) {
            return minimum_spawn_delay;
        }
        if (player_prefab.tag == "red_player") {
            // The delay is scaled by the score's share of the leader's: 4 of 5 gives 2.4, and the
            // leader gets the full 3.
            delay_time = delay_time * ((float)sm.redScore / sm.HighestScore());
        }
        else if (player_prefab.tag == "blue_player") {
            delay_time = delay_time * ((float)sm.blueScore / sm.HighestScore());
        } else if (player_prefab.tag == "green_player") {
            delay_time = delay_time * ((float)sm.greenScore / sm.HighestScore());
        } else if (player_prefab.tag == "orange_player") {
            delay_time = delay_time * ((float)sm.orangeScore / sm.HighestScore());
        }
        // Low scorers are raised to the minimum: a score of 1 out of 5 gives 0.6, which becomes 1.
        // A tag matching no colour keeps the full spawn_delay.
        if (delay_time < minimum_spawn_delay) {
            delay_time = minimum_spawn_delay;
        }
        return delay_time;
    }

    IEnumerator SpawnPlayer(GameObject player_prefab) {
        GameObject spiral_instance = null;
        // The delay is fixed when the death is noticed, before the wait, so score changes during
        // the spiral do not alter it.
        float spawn_time = GetSpawnTime(player_prefab);
        if (player_prefab.tag.Contains("red"))
        {
            // The spawn point is recomputed from the current camera view, so a moved camera moves
            // the respawn point with it.
            red_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.75f, -60f));
            red_player_spawn.z = -.5f;
            spiral_instance = Instantiate(spawn_spiral, red_player_spawn, Quaternion.Euler(0, 0, 0));
            spiral_instance.GetComponent<SpriteRenderer>().color = Color.red;


        }
        else if (player_prefab.tag.Contains("blue"))
        {
            blue_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.75f, -60f));
            blue_player_spawn.z = -.5f;
            spiral_instance = Instantiate(spawn_spiral, blue_player_spawn, Quaternion.Euler(0, 0, 0));
            spiral_instance.GetComponent<SpriteRenderer>().color = new Color(0f, 242f, 246f);

        }
        else if (player_prefab.tag.Contains("green"))
        {
            green_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.25f, -60f));
            green_player_spawn.z = -.5f;
            spiral_instance = Instantiate(spawn_spiral, green_player_spawn, Quaternion.Euler(0, 0, 0));
            spiral_instance.GetComponent<SpriteRenderer>().color = Color.green;

        }
        else if (player_prefab.tag.Contains("orange"))
        {
            orange_player_spawn = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.25f, -60f));
            orange_player_spawn.z = -.5f;
            spiral_instance = Instantiate(spawn_spiral, orange_player_spawn, Quaternion.Euler(0, 0, 0));
            spiral_instance.GetComponent<SpriteRenderer>().color = new Color(1f, .64f, 0f);

        }

        // In a session the spiral shrinks over spawn_time, is destroyed on that timer, and the
        // coroutine waits the same time. Outside a session the spiral is removed at once and the
        // player appears in the same frame.
        if (GameManager.game_in_session)
        {
            spiral_instance.GetComponent<SpiralShrink>().SetSpawnTime(spawn_time);
            Destroy(spiral_instance, spawn_time);
            yield return new WaitForSeconds(spawn_time);
        }
        else
        {
            Destroy(spiral_instance);
        }
        // Tags are matched by substring in the same order as above, so the player is built at the
        // point chosen there.
        if (player_prefab.tag.Contains("red"))
        {
            // Clearing the flag lets Update detect this player's next death.
            red_player = Instantiate(red_player_prefab, red_player_spawn, red_player_prefab.transform.rotation);
            red_dead = false;

        }
        else if (player_prefab.tag.Contains("blue"))
        {
            blue_player = Instantiate(blue_player_prefab, blue_player_spawn, blue_player_prefab.transform.rotation);
            blue_dead = false;

        }
        else if (player_prefab.tag.Contains("green"))
        {
            green_player = Instantiate(green_player_prefab, green_player_spawn, green_player_prefab.transform.rotation);
            green_dead = false;
        }
        else if (player_prefab.tag.Contains("orange"))
        {
            orange_player = Instantiate(orange_player_prefab, orange_player_spawn, orange_player_prefab.transform.rotation);
            orange_dead = false;
        }
    }

}
