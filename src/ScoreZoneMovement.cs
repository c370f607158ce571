/*
 * Moves a score zone to a new random spot on screen, over and over. After a random wait, the
 * zone's text and sprite fade out, it jumps to a random viewport position, and they fade back in.
 * Its sphere collider is off from the start of the fade-out until the fade-in ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreZoneMovement : MonoBehaviour
{
    public TextMesh text;
    public SpriteRenderer sprite;
    public float location_movement_delay = 20f;
    public float fade_speed = 20f;
    public float fade_time = 1f;

    public SphereCollider sc;

    private bool fading = true;

    private List<Vector2> locations;
    private int currentLocation;
    private Vector3 normalScale;
    private float elapsedTime;
    // Start is called before the first frame update
    void Start()
    {
        // The five points are the map centre and the centres of its four quarters, built from
        // MakeMapBorder's width and height. The move below doesn't read them.
        locations = new List<Vector2>() 
        { 
          new Vector2(0, 0),
          new Vector2(MakeMapBorder.width * 0.25f, MakeMapBorder.height * 0.25f),
          new Vector2(MakeMapBorder.width * 0.25f, -MakeMapBorder.height * 0.25f),
          new Vector2(-MakeMapBorder.width * 0.25f, -MakeMapBorder.height * 0.25f),
          new Vector2(-MakeMapBorder.width * 0.25f, MakeMapBorder.height * 0.25f)
        };
        StartCoroutine(ChangeLocation());
    }

    IEnumerator ChangeLocation()
    {
        while (true)
        {
            // The integer Random.Range excludes 5, giving an index from 0 to 4. currentLocation
            // changes only when the first draw matches it.
            int random_index = Random.Range(0, 5);
            if (random_index == currentLocation)
            {
                random_index = Random.Range(0, 5);
                currentLocation = random_index;
            }

            // The extra delay is 0 to 10 whole seconds, so the zone stays put for 20 to 30 seconds
            // by default.
            yield return new WaitForSeconds(location_movement_delay + Random.Range(0, 11));
            bool fade = true;

            // The collider is off so the zone can't score while it is fading or moving.
            sc.enabled = false;

            while (fade)
            {
                // Each frame closes fade_speed times deltaTime of the gap to fully clear. At 60
                // fps with a speed of 20 that is about a third of the gap per frame.
                text.color = Color.Lerp(text.color, Color.clear, fade_speed * Time.deltaTime);
                sprite.color = Color.Lerp(sprite.color, Color.clear, fade_speed * Time.deltaTime);
                elapsedTime += Time.deltaTime;

                // The fade ends on elapsed time, not on the colour reaching clear. The timer is
                // reset so the fade-in phase gets its own fade_time.
                if (elapsedTime >= fade_time )
                {
                    fade = false;
                    elapsedTime = 0;

                }

                yield return null;
            }

            // The new spot is 10% to 90% across each viewport axis, so the zone stays clear of the
            // screen edges. The z position is forced to 0.
            Vector3 next_location = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.1f, 0.9f), Random.Range(0.1f, 0.9f), -60));
            next_location.z = 0;
            gameObject.transform.position = next_location;


            while (!fade)
            {
                text.color = Color.Lerp(text.color, Color.white, fade_speed * Time.deltaTime);
                sprite.color = Color.Lerp(sprite.color, Color.white, fade_speed * Time.deltaTime);
                elapsedTime += Time.deltaTime;

                if (elapsedTime >= fade_time)
                {
                    fade = true;
                    elapsedTime = 0;

                }

                yield return null;
            }

            sc.enabled = true;
        }
    }

}
