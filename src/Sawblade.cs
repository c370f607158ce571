/*
 * A pickup that, when a player ship touches it, spawns a sawblade that follows that ship for
 * powerupTime seconds and then removes the pickup.
 */
using UnityEngine;

public class Sawblade : MonoBehaviour
{
    public GameObject sawblade;

    public float powerupTime = 5f;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "red_player"
            || coll.tag == "blue_player"
            || coll.tag == "green_player"
            || coll.tag == "orange_player")
        {
            GameObject insta = Instantiate(sawblade, transform.position, Quaternion.identity);
            // The ship to follow is looked up again by the touching collider's tag. The sawblade
            // also takes the ship's layer, so it goes into the same physics layer as its owner.
            insta.GetComponent<FollowPlayer>().SetPlayerToFollow(GameObject.FindGameObjectWithTag(coll.tag));
            insta.layer = coll.gameObject.layer;
            Destroy(insta, powerupTime);
            Destroy(gameObject);
        }
    }
}
