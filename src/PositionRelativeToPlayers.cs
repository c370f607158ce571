/*
 * Moves this object toward the players' clamped average position and drifts three background
 * layers by different amounts. Update computes the target first, then eases toward it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionRelativeToPlayers : MonoBehaviour
{
    public GameObject PlayerSpawnManager;
    public GameObject background;
    public List<Transform> backgroundLayers;
    private List<float> speed_multipliers = new List<float>() {0.1f, 0.3f, 0.5f};
    Vector3 target_position;
    Vector3 initial_position;
    Vector3 newBackgroundPosition;
    // Start is called before the first frame update
    void Start()
    {
        target_position = transform.position;
        initial_position = transform.position;
        // Found layers are appended, so indices 0 to 2 refer to them only if the list starts
        // empty; index 0 must carry the SpriteRenderer used for clamping.
        backgroundLayers.Add(GameObject.Find("Background").transform);
        backgroundLayers.Add(GameObject.Find("star_layer_1").transform);
        backgroundLayers.Add(GameObject.Find("star_layer_2").transform);

        
    }

    // Update is called once per frame
    void Update()
    {
        ComputeAveragePosition();
        MoveToTargetPosition();
    }

    void MoveToTargetPosition()
    {
        for (int i = 0; i < 3; i += 1)
        {
            newBackgroundPosition = backgroundLayers[i].position;
            // Each layer gets the target's offset from the start point added, then its x and y are
            // scaled by its multiplier: an offset of (10, 0) on a layer at the origin with
            // multiplier 0.1 gives (1, 0).
            Vector3 delta_position_v = new Vector3(target_position.x - initial_position.x, target_position.y - initial_position.y);
            newBackgroundPosition += delta_position_v;
            newBackgroundPosition = new Vector3(newBackgroundPosition.x * speed_multipliers[i], newBackgroundPosition.y * speed_multipliers[i], newBackgroundPosition.z);
            // Each layer covers 0.75 × deltaTime of the remaining gap per frame, while this object
            // covers a fixed 10% per frame.
            backgroundLayers[i].position = Vector3.Lerp(backgroundLayers[i].position, newBackgroundPosition, .75f * Time.deltaTime);
        }
        transform.position = Vector3.Lerp(transform.position, target_position, .1f);

    }

    void ComputeAveragePosition()
    {
        Vector2 new_mean = Vector2.zero;
        List<Vector2> locations = PlayerSpawnManager.GetComponent<PlayerSpawnManager>().GetPlayerLocations();
        // Expects exactly the four entries from GetPlayerLocations; missing players count at their
        // spawn points.
        for (int i = 0; i < 4; i += 1)
        {
            new_mean.x += locations[i].x;
            new_mean.y += locations[i].y;
        }
        new_mean = new_mean / 4f;
        
        // The mean is clamped to the background sprite's bounds divided by 1.75, so bounds of -35
        // to 35 allow x from -20 to 20.
        target_position.x = Mathf.Clamp(new_mean.x, backgroundLayers[0].GetComponent<SpriteRenderer>().bounds.min.x / 1.75f, backgroundLayers[0].GetComponent<SpriteRenderer>().bounds.max.x / 1.75f);
        target_position.y = Mathf.Clamp(new_mean.y, backgroundLayers[0].GetComponent<SpriteRenderer>().bounds.min.y / 1.75f, backgroundLayers[0].GetComponent<SpriteRenderer>().bounds.max.y / 1.75f);
        target_position.z = -60f;

    }
}
