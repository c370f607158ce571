using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/*
 * Description: Contains logic to update the timer and fade when time is running out.
 */
public class Timer : MonoBehaviour
{
    private TextMesh clock_text;
    /// <summary>
    /// Starts at 2:00 with seconds at 0. The first tick wraps seconds to 59 and minutes to 1, so
    /// the first display is "1:59".
    /// </summary>
    private int minutes = 2;
    private int seconds;
    private GameObject game_manager;

    public AudioClip timer;
    public AudioClip timer_done;
    public AudioClip timer_alert;

    private bool go_to_center;
    private bool go_to_center_effect_done;
    private bool grow_shrink_effect_in_progress;    // Helps prevent the grow/shrink effect from looping more than once.

    // Set the timer at the bottom middle of the screen regardless of the screen resolution.
	private void Awake ()
    {
        var pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.1f));
        pos.z = -1;
        transform.position = pos;
	}
	
    // Use this for initialization
	private void Start ()
    {

        clock_text = GetComponent<TextMesh>();
        game_manager = GameObject.FindWithTag("game_manager");
        StartTime();    // Start the time on the clock.

        // Begin timer flashing. Pass in 1.0 seconds for this at the start of the game.
        StartCoroutine(FlashTimer(1.0f));
	}
	
	// Update is called once per frame
	private void Update ()
    {
        // Keep the clock anchored at the bottom middle, or at the center once it has moved there.
        if (!go_to_center)
        {
            var pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.1f));
            pos.z = -1;
            transform.position = pos;
        }
        else
        {
            // The centre position is only enforced once MoveToCenter has finished. Enforcing it
            // earlier would overwrite its lerp on every frame.
            if (go_to_center_effect_done)
            {
                var pos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
                pos.z = -1;
                transform.position = pos;
            }
        }
	}

    public void StartTime()
    {
        StartCoroutine(UpdateClock());
    }

    // Update the clock.
    private IEnumerator UpdateClock()
    {
        while (true)
        {
            // Checked before the wait, so the loop exits as soon as 0:00 is reached rather than
            // waiting another second.
            if (minutes == 0 && seconds == 0)
                break;

            yield return new WaitForSeconds(1);

            seconds--;
            if (seconds < 0)
            {
                seconds = 59;
                minutes--;
            }

            // Above ten seconds the clock shows m:ss. From 10 down it shows only the bare seconds:
            // "0:11" is followed by "10".
            if ((minutes == 0 && seconds > 10) || minutes > 0)
            {
                // Pads single-digit seconds, so that 65 seconds left reads "1:05", not "1:5".
                if (seconds > 9)
                    clock_text.text = minutes + ":" + seconds;
                else
                    clock_text.text = minutes + ":0" + seconds;
            }
            else
            {
                clock_text.text = seconds.ToString();
            }

            // Flash timer and make it grow and shrink when the countdown starts.
            if (minutes == 0 && seconds <= 30 && !grow_shrink_effect_in_progress)
            {
                // Triggers once, at 0:30. GrowShrinkEffect sets the flag before its first yield,
                // and nothing clears it.
                StartCoroutine(FlashTimer(0.0f));
                StartCoroutine(GrowShrinkEffect());
            }

            // MoveToCenter sets go_to_center before its first yield, so only one move is ever
            // started.
            if (minutes == 0 && seconds <= 10)
            {
                // Move the timer to the center.
                if (!go_to_center)
                    StartCoroutine(MoveToCenter());

                // Play the count down audio.
                if (seconds > 0)
                    AudioSource.PlayClipAtPoint(timer, Camera.main.transform.position);
                else
                    AudioSource.PlayClipAtPoint(timer_done, Camera.main.transform.position);
            }

        }

        // Indicate that the game is over and determine the winner.
        GameManager.game_in_session = false;
        // Reached only after the countdown hits 0:00.
        game_manager.GetComponent<GameManager>().DetermineWinner();
    }

    // Make the clock grow and shrink.
    private IEnumerator GrowShrinkEffect()
    {
        grow_shrink_effect_in_progress = true;

        // Pulsing stops once seconds falls to 11 or below, before the move to the centre enlarges
        // the clock.
        while (seconds > 11)
        {
            // Each half-pulse takes 4 steps of 0.0625 s, so one grow-and-shrink cycle lasts about
            // 0.5 s. Each step covers 25% of the remaining gap to the target scale.
            float effect_duration = 0.25f;
            float frequency = 0.25f;
            float step = 0.25f;

            var target_scale = transform.localScale;
            var original_scale = target_scale;
            target_scale *= 1.25f;

            // Grow effect.
            for (float i = 0.0f; i < effect_duration; i += effect_duration * frequency)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, target_scale, step);
                yield return new WaitForSeconds(effect_duration * frequency);
            }

            // Shrink effect
            for (float i = 0.0f; i < effect_duration; i += effect_duration * frequency)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, original_scale, step);
                yield return new WaitForSeconds(effect_duration * frequency);
            }

            // Snaps back to the exact starting scale, so repeated pulses cannot drift larger or
            // smaller.
            transform.localScale = original_scale;
        }
    }

    // Move the clock to center of the screen.
    private IEnumerator MoveToCenter()
    {
        go_to_center = true;
        float effect_duration = 1.0f;
        float frequency = 0.01f;
        float step = 0.1f;

        var target_position = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f));
        target_position.z = -1;
        var target_scale = transform.localScale;
        target_scale *= 1.5f;

        // Runs 100 steps of 0.01 s, so about one second. Each step closes 10% of the remaining
        // distance and scale gap.
        for (float i = 0.0f; i < effect_duration; i += effect_duration * frequency)
        {
            transform.position = Vector3.Lerp(transform.position, target_position, step);
            transform.localScale = Vector3.Lerp(transform.localScale, target_scale, step);
            yield return new WaitForSeconds(effect_duration * frequency);
        }

        go_to_center_effect_done = true;
    }

    // Flash the timer after the given delay.
    private IEnumerator FlashTimer(float wait)
    {
        yield return new WaitForSeconds(wait);

        // Flash three times.
        for(int i = 0; i < 3; i++)
        {
            // Flash once.
            AudioSource.PlayClipAtPoint(timer_alert, Camera.main.transform.position);
            // Each flash takes 0.5 s, so three flashes last 1.5 s.
            clock_text.color = Color.yellow;
            yield return new WaitForSeconds(0.25f);
            clock_text.color = Color.white;
            yield return new WaitForSeconds(0.25f);
        }
    }
}
