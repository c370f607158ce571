using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scripted intro run from Update as a chain of flags: orange collects a coin, camera moves, story
/// text types out, green moves, red fires and dives, camera pulls back twice, then Main loads.
/// </summary>
public class IntroScript : MonoBehaviour
{
    public GameObject camera;
    public GameObject orange_player;
    public GameObject red_player;
    public GameObject green_player;
    public GameObject purple_ship;
    public GameObject asteroid;
    public GameObject red_laser_prefab;
    public AudioClip laser_sound;
    private string story;
    public bool skip_intro = false;
    public Text intro_text;

    // camera options
    Vector3 camera_start_pos;
    /// <summary>
    /// camera_script_pos is not read by any step below.
    /// </summary>
    Vector3 camera_script_pos = new Vector3(-35.0f, 16.0f, -20.0f);
    Vector3 camera_second_pos = new Vector3(0, 7.5f, -20);
    Vector3 camera_third_pos = new Vector3(0.0f, 0.0f, -10);
    Vector3 camera_end_pos = new Vector3(0.0f, 0.0f, -34.6f);

    // green player
    Vector3 green_start_pos;
    Vector3 green_target_pos = new Vector3(0,10f,-0.5f);
    Vector3 red_start_pos;


    // bools for different phases
    bool orange_move_done = false;
    bool camera_move_0_done = false;
    bool text_done = false;
    bool camera_move_1_done = false;
    bool green_move_done = false;
    bool green_death_done = false;
    bool camera_move_2_done = false;
    bool final_move_ready = false;
    bool red_fired_laser = false;

    // intro movement control
    float camera_frac = 1;
    float green_frac = 1;
    float red_frac = 1;

    // Start is called before the first frame update
    void Start()
    {
        // save dialog text
        story = intro_text.text;
        intro_text.text = string.Empty;

        orange_player.GetComponent<Rigidbody>().velocity = new Vector3(17, 0, 0);
        asteroid.GetComponent<Rigidbody>().velocity = new Vector3(-31, 31, 0);

        camera_start_pos = camera.transform.position;
        green_start_pos = green_player.transform.position;
        red_start_pos = red_player.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // if coin collected (player object destroyed), first mover done
        if (GameObject.Find("OrangePlayer") == null && orange_move_done == false)
        {
            // Started every frame until the coroutine sets orange_move_done, so several waits may
            // run; each only sets the same flag.
            StartCoroutine(WaitForCoin(0.8f));
        }

        // if orange coin collected, start cam move
        if (orange_move_done == true && camera_move_0_done == false)
        {
            SlowMove(camera, ref camera_frac, 0.97f, 0.0003f, camera_start_pos, camera_second_pos);
        }

        // once move completed, play intro text
        if (camera.transform.position == camera_second_pos && camera_move_0_done == false)
        {
            camera_move_0_done = true;
            StartCoroutine(PlayIntroText());
        }

        // once story completed, remove purple ship and begin green move
        if (text_done == true && camera_move_1_done == false)
        {
            // Set here rather than by WaitForCamera, which nothing starts.
            camera_move_1_done = true;
            purple_ship.SetActive(false);
        }

        // once purple ship removed, begin green move
        if (camera_move_1_done == true && GameObject.Find("GreenPlayer") != null)
        {
            SlowMove(green_player, ref green_frac, 0.97f, 0.0004f, green_start_pos, green_target_pos);
        }

        // on green move completion
        if (green_move_done == false && green_player.transform.position == green_target_pos)
        {
            green_move_done = true;
        }

        // once green move completed, begin red move
        if (green_move_done == true)
        {

            // move red
            red_player.GetComponent<Rigidbody>().velocity = new Vector3(0, -22f, 0f);

            // The flag makes the laser fire once, though the red velocity is reapplied every
            // frame.
            if (!red_fired_laser)
            {
                red_fired_laser = true;

                float speed = 35;
                float extra_speed = 0.0f;
                float size_multiplier = 1.0f;
                // transform.up is this script's object, not the red ship, so the offset and laser
                // direction follow this object's rotation.
                Vector3 position = red_player.transform.position + transform.up; // add a bit to spawn at the tip of the ship
                Vector3 euler_angle = red_player.transform.rotation.eulerAngles;
                euler_angle.z = euler_angle.z + 90; // rotate 90 degrees since prefab is set vertically alligned
                AudioSource.PlayClipAtPoint(this.laser_sound, camera.transform.position);
                GameObject newLaser = Instantiate(red_laser_prefab, position, Quaternion.Euler(euler_angle));
                newLaser.GetComponent<Transform>().localScale *= size_multiplier;       // scale the size of laser
                newLaser.GetComponent<Rigidbody>().velocity = -transform.up * (speed + extra_speed);  // set velocity to downwards
            }
        }

        // red move completed, kill green
        if (red_player.transform.position.y < 15 && green_death_done == false)
        {
            green_death_done = true;
            // Reset so the next camera move lerps again from its start position.
            camera_frac = 1;
        }

        // if green death completed, begin backwards cam move
        if (green_death_done == true && camera_move_2_done == false)
        {
            SlowMove(camera, ref camera_frac, 0.98f, 0.0004f, camera_second_pos, camera_third_pos);
        }

        // once move completed
        if (camera.transform.position == camera_third_pos && camera_move_2_done == false)
        {
            StartCoroutine(WaitForCameraAgain(0.2f));
            camera_move_2_done = true;
        }

        // final move that ends the intro
        if (final_move_ready)
        {
            SlowMove(camera, ref camera_frac, 0.98f, 0.0004f, camera_third_pos, camera_end_pos);
        }

        // skip_intro jumps straight to Main on any frame it is true.
        if (camera.transform.position == camera_end_pos || skip_intro)
        {
            SceneManager.LoadScene("Main", LoadSceneMode.Single);
        }
    }

    IEnumerator WaitForCoin(float time)
    {
        yield return new WaitForSeconds(time);
        orange_move_done = true;
    }

    IEnumerator WaitForCamera(float time)
    {
        yield return new WaitForSeconds(time);
        camera_move_1_done = true;
    }

    IEnumerator WaitForCameraAgain(float time)
    {
        yield return new WaitForSeconds(time);
        final_move_ready = true;
        camera_frac = 1;
    }

    /// <summary>
    /// frac starts at 1 and decays toward 0; position is Lerp at 1 - frac. At 0.007s per frame with
    /// speed 0.97 and const_speed 0.0003, frac goes 1 to about 0.9697. Lerp clamps, so once frac
    /// passes 0 the object sits exactly on target.
    /// </summary>
    void SlowMove(GameObject obj, ref float frac, float speed, float const_speed, Vector3 start_pos, Vector3 target_pos)
    {
        float decayed_frac = frac * speed - const_speed;
        // Scaling by deltaTime/0.007 keeps the decay roughly frame rate independent around a
        // 0.007s frame.
        frac -= (frac - decayed_frac)*(Time.deltaTime/0.007f);
        obj.transform.position = Vector3.Lerp(start_pos, target_pos, 1 - frac);
    }

    IEnumerator PlayIntroText()
    {
        foreach (char c in this.story)
        {
            this.intro_text.text += c;
            yield return new WaitForSeconds(0.02f);      // wait 0.02 seconds per char
        }
        yield return new WaitForSeconds(1);       // wait time for full text to be shown
        
        // Reset so the green and later camera moves, which share this pattern, start at their
        // start positions.
        this.camera_frac = 1f;                      // reset camera timer
        this.intro_text.text = string.Empty;        // delete text
        this.text_done = true;
    }
}
