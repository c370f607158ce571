using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{

    public int current_score;
    public int coins_picked_up;
    public int players_killed;
    public int deaths;
    public int shots_deflected;
    public AudioClip jump_score_sound;

    // Start is called before the first frame update
    void Start()
    {
        current_score = 0;
        coins_picked_up = 0;
        players_killed = 0;
        deaths = 0;
        shots_deflected = 0;
    }

    /*
     * Purpose:         Lose Score
     * Input:           number to lose
     * Output:          the number lost
     */
    public int LoseScore(int coins = 1){
        int to_return = coins;
        // Score never drops below zero, and the return value is the amount actually removed. With
        // a score of 2 and a loss of 5, the score becomes 0 and 2 is returned.
        current_score -= coins;
        if (current_score < 0){
            to_return = current_score + coins;
            current_score = 0;
        }
        GetComponent<Text>().text = current_score.ToString();
        return to_return;
    }

    /*
     * Purpose:         score
     * Input:           number to score
     * Output:          none
     */
    public void score(int points)
    {
        // Points are added one at a time with a sound every 0.15 s, so 10 points take about 1.5 s
        // to land.
        StartCoroutine(ScoreRoutine(points));
    }

    private IEnumerator ScoreRoutine(int points){
        for (int i = 0; i < points; i++){
            // Each step adds 1 to the current score, so a loss made mid-animation is not undone by
            // the remaining steps.
            current_score = current_score + 1;
            GetComponent<Text>().text = current_score.ToString();
            AudioSource.PlayClipAtPoint(jump_score_sound, Camera.main.transform.position);
            yield return new WaitForSeconds(.15f);
        }
    }

    /*
     * Purpose:         Get Score
     * Input:           none
     * Output:          player's current score
     */
    public int GetScore(){
        // While a scoring animation runs, this returns the partially counted value.
        return current_score;
    }
}
