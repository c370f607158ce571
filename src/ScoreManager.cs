/*
 * Tracks the four players' scores and keeps a crown over whoever leads outright. Start finds each
 * player's stats object by tag, and Update then reads the live scores every frame and rebuilds and
 * sorts the list, highest first. The crown is created lazily and moved to the leader. A tie for
 * first removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    private GameObject RedScoreText;
    private GameObject BlueScoreText;
    private GameObject GreenScoreText;
    private GameObject OrangeScoreText;
    public GameObject crown;
    private GameObject crownInstance;

    public int redScore;
    public int blueScore;
    public int greenScore;
    public int orangeScore;

    private List<PlayerScore> scores;

    // Start is called before the first frame update
    void Start()
    {
        // These lookups run only once, so the stats objects must already exist when this starts.
        // Update dereferences them every frame.
        RedScoreText = GameObject.FindWithTag("red_player_stats");
        BlueScoreText = GameObject.FindWithTag("blue_player_stats");
        GreenScoreText = GameObject.FindWithTag("green_player_stats");
        OrangeScoreText = GameObject.FindWithTag("orange_player_stats");
        scores = new List<PlayerScore>()
        {
            new PlayerScore("red_player", redScore),
            new PlayerScore("blue_player", blueScore),
            new PlayerScore("green_player", greenScore),
            new PlayerScore("orange_player", orangeScore)
        };
    }

    // Update is called once per frame
    void Update()
    {
        // The public score fields are overwritten every frame from PlayerStats, so values set on
        // them from outside don't last.
        redScore = RedScoreText.GetComponent<PlayerStats>().GetScore();
        blueScore = BlueScoreText.GetComponent<PlayerStats>().GetScore();
        greenScore = GreenScoreText.GetComponent<PlayerStats>().GetScore();
        orangeScore = OrangeScoreText.GetComponent<PlayerStats>().GetScore();

        scores[0] = new PlayerScore("red_player", redScore);
        scores[1] = new PlayerScore("blue_player", blueScore);
        scores[2] = new PlayerScore("green_player", greenScore);
        scores[3] = new PlayerScore("orange_player", orangeScore);

        /* Sort player scores descending by score */
        scores.Sort((PlayerScore x, PlayerScore y) => { return y.score.CompareTo(x.score); });

        // The crown is shown only for a strict lead. For example, scores of blue 5, green 5, red 3
        // and orange 1 sort as 5, 5, 3, 1, which is a tie, so any existing crown is destroyed.
        if (scores[0].score != scores[1].score)
        {
            GameObject obj = GameObject.FindGameObjectWithTag(scores[0].player);
            if (obj == null)
            {
                // If the leading ship's object can't be found, the frame ends early and any
                // existing crown stays where it is.
                return;
            }

            if (crownInstance == null)
            {
                crownInstance = Instantiate(crown);
            }
            crownInstance.GetComponent<FollowPlayer>().SetPlayerToFollow(obj);
        }
        else if (crownInstance != null)
        {
            Destroy(crownInstance);
        }
    }

    /// <summary>
    /// The list is sorted only inside Update, so before the first Update this returns red's
    /// starting score rather than the maximum.
    /// </summary>
    public int HighestScore()
    {
        return scores[0].score;
    }

    /// <summary>
    /// A value type, which is why Update replaces each entry whole instead of editing fields in
    /// place.
    /// </summary>
    struct PlayerScore
    {
        public string player;
        public int score;

        public PlayerScore(string player_in, int score_in)
        {
            player = player_in;
            score = score_in;
        }
    }
}
