/*
 * Keeps an object at a fixed offset from a chosen ship each frame, and removes the object once
 * that ship is gone.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    private GameObject player_to_follow;
    public float Xoffset;
    public float Yoffset;
    public float Zoffset;

    // Update position to follow player
    void Update()
    {
        // A destroyed ship compares equal to null, so the follower goes with it; a follower that
        // is never given a target is removed on its first Update.
        if (player_to_follow != null)
        {
            Vector3 new_position = player_to_follow.transform.position;
            new_position.x += Xoffset;
            new_position.y += Yoffset;
            new_position.z += Zoffset;
            transform.position = new_position;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetPlayerToFollow(GameObject player_in)
    {
        player_to_follow = player_in;
    }
}
