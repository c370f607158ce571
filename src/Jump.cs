/*
 * A UI score text with a Rigidbody. It flashes yellow three times with an alert sound, starting
 * one second after Start. When DoJump is run as a coroutine, it rises for 0.15 s and then snaps
 * back to its saved anchored position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Jump : MonoBehaviour
{
    int current_score;
    bool jump;

    Vector3 original_position;

    float delay_between_jumps = 0.5f;

    public AudioClip timer_alert;

    // Start is called before the first frame update
    void Start()
    {
        current_score = 0;
        // Saved once, so every jump returns to the same spot.
        original_position = GetComponent<RectTransform>().anchoredPosition3D;
        StartCoroutine(FlashTimer());
    }

    // Update is called once per frame
    void Update()
    {
        if (jump==true)
        {
            // Reapplied every frame while jumping, holding the upward speed at 250.
            GetComponent<Rigidbody>().velocity = new Vector3(0, 250f, 0);
        }
    }

    IEnumerator FlashTimer()
    {
        // One second of delay, then three 0.5 s yellow-and-white cycles; the flashing ends about
        // 2.5 s after Start.
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < 3; i++)
        {
            AudioSource.PlayClipAtPoint(this.timer_alert, Camera.main.transform.position);
            GetComponent<Text>().color = Color.yellow;
            yield return new WaitForSeconds(0.25f);
            GetComponent<Text>().color = Color.white;
            yield return new WaitForSeconds(0.25f);
        }
        
    }

    /// <summary>
    /// An iterator, so it must be started with StartCoroutine; calling it directly runs nothing.
    /// </summary>
    public IEnumerator DoJump()
    {
        jump = true;
        GetComponent<Text>().color = Color.yellow;
        yield return new WaitForSeconds(0.15f);
        GetComponent<Text>().color = Color.white;
        jump = false;
        // Velocity is zeroed before the position is restored, so the text does not keep rising
        // afterwards.
        GetComponent<Rigidbody>().velocity = Vector3.zero;        // stop upwards movement
        GetComponent<RectTransform>().anchoredPosition3D = original_position;
    }
}
