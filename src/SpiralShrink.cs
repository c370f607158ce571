/*
 * Shrinks its object toward zero scale once the time since creation gets within boundary seconds
 * of the spawn time set by SetSpawnTime.
 */
using UnityEngine;

public class SpiralShrink : MonoBehaviour
{
    public float speed = 5.0f;
    public float boundary = 0.5f;
    private float spawnTime;

    private float elapsedTime;
    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        // The condition is spawnTime minus elapsed time at or below boundary. With spawnTime 3 and
        // boundary 0.5, shrinking starts after 2.5 seconds and then continues every frame.
        if (spawnTime - elapsedTime <= boundary)
        {
            Shrink();
        }
    }

    void Shrink()
    {
        //scales down to nothingness SLOWLY
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, speed * Time.deltaTime);
    }

    public void SetSpawnTime(float x)
    {
        spawnTime = x;
    }
}
