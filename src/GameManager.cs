/*
 * Runs the round cycle as a single persistent object. In the ready-up phase, Update starts the
 * game once four distinct player tags are registered, or while Space is held in the "ReadyUp"
 * scene; StartGame then clears the ready set and counts down 3-2-1 before loading "Intro". At the
 * end, DetermineWinner reads the four scores from tagged stat objects and sorts them highest
 * first. EndGame then runs coroutines in a fixed order: clear pickups and hazards, disarm ships,
 * explode all but the leader, launch the leader, show rankings and allow a restart. Once restart
 * is allowed and game_in_session is false, any button on the active InControl device reloads
 * "ReadyUp".
 */
using InControl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// This game manager controls the general game
// i.e. start of the game, identifying the winner, etc.
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The first GameManager to run Awake stores itself here; later copies destroy their own
    /// object.
    /// </summary>
    public static GameManager instance = null;
    public AudioClip timer;
    public AudioClip timer_done;
    /// <summary>
    /// Scales the winner's movement direction into its exit velocity in EndGame_MoveWinner.
    /// </summary>
    public float winnerMovementMultiplier;

    [HideInInspector]
    public static bool game_in_session;
    bool get_text_references = false;
    GameObject GameOverText;
    /// <summary>
    /// Each stats object carries both PlayerStats (score) and Text (player colour); its parent also
    /// has a Text that is hidden with it on the scoreboard.
    /// </summary>
    GameObject RedScore;
    GameObject BlueScore;
    GameObject GreenScore;
    GameObject OrangeScore;
    string winner;
    /// <summary>
    /// Gates the any-button restart in Update; only RestartGame sets it, after the scoreboard
    /// delay.
    /// </summary>
    bool can_restart_game = false;
    [HideInInspector]
    public static bool paused;
    [HideInInspector]
    public bool ready_up_phase;

    public float scoreboard_delay = 2.0f;         // time to wait before scoreboard shows up at the end
    private float new_game_delay = 3.0f;           // time to wait before scoreboard can disappear at the end

    /// <summary>
    /// A set, so a player tag added twice still counts once toward the four needed to start.
    /// </summary>
    HashSet<string> ready_players = new HashSet<string>();

    // class used to hold data of score results
    private class ScoreResult
    {
        public int score;                   // player score
        public string player;     // player name
        public Color color;                 // color of player text
        public string playerTag;

        public ScoreResult(int score_in, string player_in, Color color_in, string playerTag_in)
        {
            score = score_in;
            player = player_in;
            color = color_in;
            playerTag = playerTag_in;
        }
    }

    /// <summary>
    /// Duplicates created by reloading a scene destroy themselves, leaving the stored instance in
    /// charge.
    /// </summary>
    private void Awake()
    {
        //Check if GameManager instance is null
        if (instance == null)
        {
            //if null, set to self
            instance = this;
        }
        // Make sure we are not null, if not then destroy this object as we do not want duplicates
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        // Sets our game object to be persistent (don't destroy this)
        DontDestroyOnLoad(this.gameObject);
    }

    // Skip the ready up phase if in ready up scene
    void SkipReadyUp()
    {
        // GetKey is true on every frame Space is held, so the ready_up_phase check stops the
        // countdown from restarting each frame once StartGame has cleared it.
        if(Input.GetKey(KeyCode.Space) && SceneManager.GetActiveScene().name== "ReadyUp" && ready_up_phase)
        {
            StartGame();
        }
    }

    public bool PlayerHasReadiedUp(string player_tag)
    {
        if (ready_players.Contains(player_tag))
            return true;
        return false;
    }

    public void AddReadyPlayer(string player_tag)
    {
        // HashSet.Add ignores a tag that is already present.
        ready_players.Add(player_tag);
    }

    // Get References to all text output objects
    void GetTextReferences()
    {
        // The lookups run again on each GetScoreResults call, so they pick up the objects of
        // whichever scene is loaded now.
        GameOverText = GameObject.FindWithTag("game_over_text");
        RedScore = GameObject.FindWithTag("red_player_stats");
        BlueScore = GameObject.FindWithTag("blue_player_stats");
        GreenScore = GameObject.FindWithTag("green_player_stats");
        OrangeScore = GameObject.FindWithTag("orange_player_stats");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Set the game_in_session flag to true
        get_text_references = false;
        ready_up_phase = true;
        game_in_session = true;
        can_restart_game = false;
    }

    public void DetermineWinner()
    {
        // The list is already sorted highest first, so index 0 is the leader.
        List<ScoreResult> score_results = GetScoreResults();

        string resultString = string.Empty;
        for (int iter = 0; iter < 4; iter++)
        {
            string colorHex = ColorUtility.ToHtmlStringRGB(score_results[iter].color);

            // For a red player with 12 points in first place this gives "1. Red Player 12",
            // wrapped in a colour tag with the player's text colour.
            string result = (iter + 1).ToString() + ". " + score_results[iter].player + " " + score_results[iter].score;
            resultString = resultString + "<color=#" + colorHex + ">" + result + "</color>" + "\n";
        }
        StartCoroutine(EndGame(score_results));
    }

    IEnumerator ShowScoreboard(List<ScoreResult> scores)
    {
        // Runs after the winner has been launched, so the rankings appear scoreboard_delay seconds
        // later.
        yield return new WaitForSeconds(scoreboard_delay);
        string score_board = string.Empty;
        for (int iter = 0; iter < 4; iter++)
        {
            string colorHex = ColorUtility.ToHtmlStringRGB(scores[iter].color);
            
            string result = (iter + 1).ToString()+". "+scores[iter].player+" "+scores[iter].score;
            score_board = score_board + "<color=#" + colorHex + ">" + result + "</color>" + "\n";
        }
        // The per-player labels and their parent texts are hidden so that only the game-over panel
        // and rankings remain.
        RedScore.transform.parent.GetComponent<Text>().enabled = false;
        BlueScore.transform.parent.GetComponent<Text>().enabled = false;
        GreenScore.transform.parent.GetComponent<Text>().enabled = false;
        OrangeScore.transform.parent.GetComponent<Text>().enabled = false;

        RedScore.GetComponent<Text>().enabled = false;
        BlueScore.GetComponent<Text>().enabled = false;
        GreenScore.GetComponent<Text>().enabled = false;
        OrangeScore.GetComponent<Text>().enabled = false;


        GameObject.FindWithTag("game_over_panel").GetComponent<Image>().enabled = true;
        GameOverText.GetComponent<Text>().text = "Game Over\nFinal Rankings:\n" + score_board;

    }

    IEnumerator GoBackToReadyUp()
    {
        // Cleared first, so that a button still held on later frames does not start a second
        // reload.
        can_restart_game = false;
        // Single mode replaces the loaded scenes; this object survives because Awake marked it
        // DontDestroyOnLoad.
        SceneManager.LoadScene("ReadyUp", LoadSceneMode.Single);
        yield return new WaitForSeconds(1.0f);
        ready_up_phase = true;
        game_in_session = true;
    }

    // Update is called once per frame
    void Update()
    {
        SkipReadyUp();

        // Requires all three: a finished game, any button on the active device, and the
        // end-of-game delay elapsed.
        if (game_in_session==false && InputManager.ActiveDevice.AnyButton && can_restart_game)
        {
            StartCoroutine(GoBackToReadyUp());
        }
        // Four distinct tags are needed; one player readying twice does not count twice.
        if (ready_players.Count == 4 && ready_up_phase)
        {
            StartGame();
        }
    }

    void StartGame()
    {
        ready_up_phase = false;
        // Emptied so the next ready-up round starts with no players counted.
        ready_players.Clear();
        
        StartCoroutine(CountDownStart());
    }

    void PauseGame()
    {
        paused = true;
    }

    void UnPauseGame()
    {
        paused = false;
    }

    IEnumerator EndGame(List<ScoreResult> scores)
    {
        // first clean up everything
        string[] tagsToDestroy = { "invincibility_powerup",
                                   "rapidfire_powerup",
                                   "radial_powerup",
                                   "bomb_powerup",
                                   "magnet_powerup",
                                   "coin",
                                   "score_zone",
                                   "laser",
                                   "saw",
                                   "asteroid",
                                   "coin_count_text"};
        // All matches are collected across the tags first and then destroyed in one pass.
        List<GameObject> gameObjectsToDestroy = new List<GameObject>();
        foreach (string tag in tagsToDestroy)
        {
            gameObjectsToDestroy.AddRange(GameObject.FindGameObjectsWithTag(tag));
        }
        foreach (GameObject go in gameObjectsToDestroy)
        {
            Destroy(go);
        }
        yield return new WaitForSeconds(3.0f);

        // disarm all spaceships
        foreach (ScoreResult score in scores)
        {
            // Removing the collider and making the body kinematic stops each ship from reacting to
            // physics during the ending.
            GameObject playerShip = GameObject.FindGameObjectWithTag(score.playerTag);
            Destroy(playerShip.GetComponent<BoxCollider>());
            playerShip.GetComponent<Rigidbody>().isKinematic = true;
        }

        // Each nested coroutine is awaited, so the steps run in order. With the default delays: 3
        // s cleanup pause, 2 s before explosions, 2 s before the winner moves, 2 s before
        // rankings, and 3 s before restart is allowed, about 12 s in all.
        yield return StartCoroutine(EndGame_ExplodeLosers(scores));
        yield return StartCoroutine(EndGame_MoveWinner(scores));
        yield return StartCoroutine(ShowScoreboard(scores));
        yield return StartCoroutine(RestartGame());
    }

    IEnumerator EndGame_ExplodeLosers(List<ScoreResult> scores)
    {
        yield return new WaitForSeconds(this.scoreboard_delay);

        // explode losers
        for (int iter = 1; iter < scores.Count; iter++)
        {
            // The loop starts at index 1, so every ship except the top scorer explodes; on a tie,
            // the sort order decides who survives.
            GameObject playerShip = GameObject.FindGameObjectWithTag(scores[iter].playerTag);
            playerShip.GetComponent<PlayerExplosion>().Explode();
        }
    }

    IEnumerator EndGame_MoveWinner(List<ScoreResult> scores)
    {
        yield return new WaitForSeconds(this.scoreboard_delay);

        GameObject winningPlayer = GameObject.FindGameObjectWithTag(scores[0].playerTag);
        var winningPlayerMovement = winningPlayer.GetComponent<PlayerMovement>();
        winningPlayerMovement.endgame_velocity_override = true;
        Vector3 winningDirection = winningPlayerMovement.GetMovmentDirection();
        var winningRb = winningPlayer.GetComponent<Rigidbody>();
        // The body is made non-kinematic again so the assigned velocity moves it, and collisions
        // are switched off so nothing stops it.
        winningRb.isKinematic = false;
        winningRb.detectCollisions = false;
        winningRb.velocity = this.winnerMovementMultiplier*winningDirection;
    }

    IEnumerator RestartGame()
    {
        yield return new WaitForSeconds(this.new_game_delay);

        can_restart_game = true;
        // Appended below the rankings that ShowScoreboard wrote.
        GameOverText.GetComponent<Text>().text += "Press any button to restart";
    }

    IEnumerator CountDownStart()
    {
        GameObject count_down_text = GameObject.FindWithTag("count_down_text");
        // Shows 3, 2, 1 at one-second steps with the timer sound. It then clears the text, plays
        // timer_done and loads "Intro" 0.25 s later, about 3.25 s after StartGame.
        for (int i=3; i > 0; i--)
        {
            count_down_text.GetComponent<TextMesh>().text = i.ToString();
            AudioSource.PlayClipAtPoint(this.timer, Camera.main.transform.position);
            yield return new WaitForSeconds(1.0f);
        }
        count_down_text.GetComponent<TextMesh>().text = string.Empty;
        AudioSource.PlayClipAtPoint(this.timer_done, Camera.main.transform.position);
        yield return new WaitForSeconds(0.25f);
        SceneManager.LoadScene("Intro", LoadSceneMode.Single);
    }

    public string GetRunawayWinner()
    {
        // get results
        List<ScoreResult> score_results = GetScoreResults();

        // if leader is more than 10 points above the others' average, the leader wins
        int topScore = score_results[0].score;
        // Integer division truncates. For scores 30, 20, 15, 10, the average is 45/3 = 15 and 30 >
        // 25, so red wins; a leader with 24 would return "None".
        var othersAverage = (score_results[1].score + score_results[2].score + score_results[3].score) / 3;
        if (topScore > othersAverage+10)
        {
            return score_results[0].playerTag;
        }

        // A fixed string, returned when no player leads by more than 10 over the others' average.
        return "None";
    }

    // get score results
    private List<ScoreResult> GetScoreResults()
    {
        // update text references
        GetTextReferences();

        // Score and colour are read from the same tagged stats object for each player.
        int red_player_score = RedScore.GetComponent<PlayerStats>().GetScore();
        Color red_player_color = RedScore.GetComponent<Text>().color;
        int blue_player_score = BlueScore.GetComponent<PlayerStats>().GetScore();
        Color blue_player_color = BlueScore.GetComponent<Text>().color;
        int green_player_score = GreenScore.GetComponent<PlayerStats>().GetScore();
        Color green_player_color = GreenScore.GetComponent<Text>().color;
        int orange_player_score = OrangeScore.GetComponent<PlayerStats>().GetScore();
        Color orange_player_color = OrangeScore.GetComponent<Text>().color;

        // Built in the fixed order red, blue, green, orange before sorting.
        List<ScoreResult> scores = new List<ScoreResult>()
        {
            new ScoreResult(red_player_score, "Red Player", red_player_color,"red_player"),
            new ScoreResult(blue_player_score, "Blue Player", blue_player_color,"blue_player"),
            new ScoreResult(green_player_score, "Green Player", green_player_color,"green_player"),
            new ScoreResult(orange_player_score, "Orange Player", orange_player_color,"orange_player"),
        };

        // sort so indicies are top to bottom
        scores.Sort(
            delegate (ScoreResult x, ScoreResult y)
            {
                // The comparison is negated so higher scores sort first; List.Sort is not stable,
                // so tied players may come in either order.
                return -x.score.CompareTo(y.score);
            }
            );

        return scores;
    }

}
