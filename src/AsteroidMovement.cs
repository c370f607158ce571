/*
 * Moves an asteroid in a straight line at a fixed speed toward a chosen point, and removes it once
 * it drifts too far from the camera's view centre.
 */
using UnityEngine;

public class AsteroidMovement : MonoBehaviour {

    private Vector2 target_location;
    float asteroid_speed = 20.0f;

    public void GoToRandomMapLocation()
    {
        Vector2 center_of_camera = Camera.main.ViewportToWorldPoint(new Vector2(0.5f,0.5f));

        // Each coordinate is drawn inside a box of MakeMapBorder width by height centred on the
        // view centre, e.g. width 40 with centre x 5 gives x between -15 and 25.
        target_location.x = Random.Range(-MakeMapBorder.width / 2.0f + center_of_camera.x,
            MakeMapBorder.width / 2.0f + center_of_camera.x);
            
        target_location.y = Random.Range(-MakeMapBorder.height / 2.0f + center_of_camera.y,
            MakeMapBorder.height / 2.0f + center_of_camera.y);

        Vector2 direction = (target_location - (Vector2) transform.position).normalized;
        // The velocity is aimed at the point but nothing stops it there, so the asteroid keeps
        // flying past.
        GetComponent<Rigidbody>().velocity = direction * asteroid_speed;
    }

    public void GoToMapLocation(Vector2 target_in)
    {
        target_location = target_in;
        Vector2 direction = (target_location - (Vector2)transform.position).normalized;
        GetComponent<Rigidbody>().velocity = direction * asteroid_speed;
    }

    void Update()
    {
        // Only applies when min_dist is positive; with min_dist 10 the asteroid is destroyed
        // beyond 15 units from the view centre.
        if(SpawnAsteroids.min_dist > 0 && Vector2.Distance(transform.position,
            Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0.5f)))
            > SpawnAsteroids.min_dist * 1.5f) {

            Destroy(gameObject);
        }
    }
}
