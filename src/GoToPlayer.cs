/*
 * Drives a trail object coloured after a player's tag; Update does nothing until SetPlayerToFollow
 * or MoveAwayFromPlayer is called. In follow mode it moves toward the player each frame and copies
 * the player's velocity. It destroys itself on touching a trigger whose tag contains "player" or
 * when the player's FireLaser is no longer loaded. In away mode it flies off at a fixed speed and
 * is removed after 0.5 s. In either mode it is destroyed once the player object is gone.
 */
using UnityEngine;

public class GoToPlayer : MonoBehaviour
{

    float speed;
    GameObject player;
    bool player_has_been_set;
    bool move_towards_player;
    bool initiated = false;

    public Material red_mat;
    public Material blue_mat;
    public Material green_mat;
    public Material orange_mat;

    void SetMaterial(GameObject player_in)
    {
        // Substring tests run in order and the first match wins; a tag with none of the four
        // colours leaves the trail material unchanged.
        if (player_in.tag.Contains("red"))
        {
            GetComponent<TrailRenderer>().material = this.red_mat;
        }
        else if (player_in.tag.Contains("blue"))
        {
            GetComponent<TrailRenderer>().material = this.blue_mat;
        }
        else if (player_in.tag.Contains("green"))
        {
            GetComponent<TrailRenderer>().material = this.green_mat;
        }
        else if (player_in.tag.Contains("orange"))
        {
            GetComponent<TrailRenderer>().material = this.orange_mat;
        }
    }

    public void SetPlayerToFollow(GameObject player_ref_in,float speed_in)
    {
        // set trail colour based on player
        SetMaterial(player_ref_in);

        initiated = true;
        move_towards_player = true;
        player = player_ref_in;
        speed = speed_in;
        player_has_been_set = true;
    }

    public void MoveAwayFromPlayer(GameObject player_ref_in)
    {
        // set trail colour based on player
        SetMaterial(player_ref_in);

        initiated = true;
        move_towards_player = false;
        player = player_ref_in;

        var dir = FireLaser.AvoidRandomZero(Random.insideUnitCircle);
        // This local value shadows the field, so the follow speed is left untouched in this mode.
        var speed = 5.0f;
        GetComponent<Rigidbody>().velocity = dir * speed;

        Destroy(this.gameObject,0.5f);
    }


    // Update is called once per frame
    void Update()
    {
        if (this.initiated)
        {
            if (this.player != null)
            {
                if (this.move_towards_player && !this.player.GetComponent<FireLaser>().loaded)
                {
                    Destroy(this.gameObject);
                }
                if (this.move_towards_player)
                {
                    // MoveTowards never overshoots. At speed 10 and 60 fps it closes at most about
                    // 0.17 units per frame.
                    this.transform.position = Vector3.MoveTowards(this.transform.position, this.player.transform.position, this.speed * Time.deltaTime);
                    GetComponent<Rigidbody>().velocity = player.GetComponent<Rigidbody>().velocity;
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

    }

    void OnTriggerEnter(Collider other)
    {
        // Only follow-mode trails are removed on contact; outgoing trails pass through players.
        if (this.move_towards_player && other.tag.Contains("player"))
        {
            Destroy(this.gameObject);
        }
    }
}
