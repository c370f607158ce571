/*
 * Each frame, keeps an object a fixed distance along y from a chosen ship.
 */
using UnityEngine;

public class FollowPlayerFromAbove : MonoBehaviour
{
    public float offset = 5f;
    private GameObject player_to_follow;

    private void Update()
    {
        // Unlike FollowPlayer, the object stays where it is once the ship is gone.
        if (player_to_follow != null)
        {
            Vector3 new_position = player_to_follow.transform.position;
            new_position.y += offset;
            transform.position = new_position;
        }
    }

    public void SetPlayerToFollow(GameObject player_in)
    {
        player_to_follow = player_in;
    }

}
