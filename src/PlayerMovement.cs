/*
 * Drives a player from its controller. Each frame the left stick sets the rigidbody velocity,
 * holding Action3 boosts while Energy lasts, and the model turns to face its motion. Input is
 * ignored when no controller is bound, the game is paused or no session is running. Outside a
 * session, velocity is forced to zero unless endgame_velocity_override is set.
 */
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour {

    Vector3 movement_direction = new Vector3 (0, 1, 0);

    UnityInputDevice controller;

    // normal movement speed
    private const float normal_speed = 10f; 
    private float movement_speed;

    // max speed achieved by boosting
    private const float boost_speed = 34f;

    bool boostSoundPlayed;

    // these three control the animation that the player
    // undergoes while boosting

    float thin;
    bool thin_out;
    Vector3 thin_scale;

    float thick;
    bool thicken;
    Vector3 normal_scale;

    public bool endgame_velocity_override;
    Energy energy_comp;

    // Start is called before the first frame update
    void Start () {
        movement_speed = normal_speed;
        normal_scale = transform.localScale;
        thin_scale = normal_scale;
        // The boost shape narrows x by 30% and sets z to 1.5 times y, so a (1, 1, 1) scale becomes
        // (0.7, 1, 1.5).
        thin_scale.x = thin_scale.x - thin_scale.x * 0.3f;
        thin_scale.z = thin_scale.y + thin_scale.y * 0.5f;
        energy_comp = GetComponent<Energy>();
    }

    // Update is called once per frame
    void Update () {
        // Read each frame, since PlayerController reassigns it every Update and it can become
        // null.
        controller = GetComponent<PlayerController>().controller;

        // disable player movement in menus or when we are paused
        if (controller != null && !GameManager.paused && GameManager.game_in_session) {
            Vector2 stick_movement = GetInput();
            if (stick_movement.magnitude > 0) {
                GetComponent<TrailRenderer>().enabled = true;
            } else {
                GetComponent<TrailRenderer>().enabled = false;
            }

            // While boost is held with no energy left, the cooldown is restarted every frame; the
            // sound flag resets only when the button is released.
            if (controller.GetControl (InputControlType.Action3) && stick_movement.magnitude > 0) {
                if(energy_comp.HasRemainingEnergy()) {
                    Boost();
                    
                } else {
                    movement_speed = normal_speed;
                    GoToNormalScale();
                    energy_comp.StartCooldown(.75f);
                }
            } else {
                movement_speed = normal_speed;
                GoToNormalScale();
                boostSoundPlayed = false;
            }
  
            // Normalizing means any stick tilt moves at full speed, and the Vector2 leaves z
            // velocity at zero.
            GetComponent<Rigidbody>().velocity = stick_movement.normalized * movement_speed;

            // Facing is updated only while moving, so LookRotation never gets a zero vector and
            // the last direction is kept.
            if (Vector2.SqrMagnitude(GetComponent<Rigidbody>().velocity) > 0) {
                FaceMovementDirection();
            }
        } else {
            GetComponent<TrailRenderer>().enabled = false;
        }

        if (!GameManager.game_in_session && !endgame_velocity_override) {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

    }

    void FaceMovementDirection() {
        movement_direction = transform.GetComponent<Rigidbody>().velocity.normalized;
        // Forward points along the velocity and up is +z, which turns the model within the XY
        // plane.
        transform.rotation = Quaternion.LookRotation(movement_direction, new Vector3(0,0,1));
    }

    void Boost() {
        // Energy drops 0.5 per call, which is once per boosting frame rather than per second.
        energy_comp.DecreaseEnergy(.5f);
        movement_speed = boost_speed;

            if (!boostSoundPlayed) {
                Camera.main.GetComponent<AudioSource>().Play();
                boostSoundPlayed = true;
            }
            GoToBoostScale();
    
    }

    // demo/boost function
    void GoToBoostScale() {
        // Each call moves the scale 10% of the remaining way, so the shape eases in over several
        // frames.
        transform.localScale = Vector3.Lerp(transform.localScale, thin_scale, 0.1f);
    }

    void GoToNormalScale() {
        transform.localScale = Vector3.Lerp(transform.localScale, normal_scale, 0.1f);
    }

    Vector2 GetInput() {
        float move_x = controller.GetControl (InputControlType.LeftStickX);
        float move_y = controller.GetControl (InputControlType.LeftStickY);

        return new Vector2(move_x, move_y);
    }

    public Vector3 GetMovmentDirection() {
        return movement_direction;
    }
}
