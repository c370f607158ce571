/*
 * Draws a fill gauge for the player passed to SetPlayerToFollow. Each frame it is placed at a
 * screen point offset from that player, and it is shown only while its fill is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaserGauge : MonoBehaviour
{
    GameObject player_to_follow;
    float vertical_offset = 4.5f;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Image>().enabled = false;
    }

    public void SetPlayerToFollow(GameObject player_in) {
        player_to_follow = player_in;
    }

    /// <summary>
    /// Zero or negative fill hides the image, so an empty gauge never draws.
    /// </summary>
    public void SetFillAmount(float fill_amount) {
        GetComponent<Image>().fillAmount = fill_amount;
        if (fill_amount > 0) {
            GetComponent<Image>().enabled = true;
        } else {
            GetComponent<Image>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (player_to_follow != null) {

            Vector3 player_pos = player_to_follow.transform.position;
            float horizontal_offset = 2f;

            // Offsets the point 2 right and 4.5 down in world units, then converts it to screen
            // coordinates for this UI element.
            player_pos.y = player_pos.y - vertical_offset;
            player_pos.x = player_pos.x + horizontal_offset;
            transform.position = Camera.main.WorldToScreenPoint(player_pos);
        }
        else {
            GetComponent<Image>().fillAmount = 0f;
        }

    }
}
