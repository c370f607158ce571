/*
 * Keeps a UI gauge under a followed player, shown only while its fill is below full.
 * SetPlayerToFollow and SetFillAmount are called from outside, and Update repositions it each
 * frame, clearing the fill when no session runs or no player is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostGauge : MonoBehaviour {

    GameObject player_to_follow;
    float vertical_offset = 3.0f;

    void Start()
    {
        GetComponent<Image>().enabled = false;
    }

    public void SetPlayerToFollow(GameObject player_in)
    {
        player_to_follow = player_in;
    }

    public void SetFillAmount(float fill_amount)
    {
        GetComponent<Image>().fillAmount = fill_amount;
        
        // Full means within 0.0001 of 1, so 0.99995 hides the gauge while 0.999 shows it.
        if (Mathf.Abs(GetComponent<Image>().fillAmount - 1.0f) < 0.0001) {
            GetComponent<Image>().enabled = false;
        }
        else
        {
            GetComponent<Image>().enabled = true;
        }
    }

    void Update()
    {
        if(GameManager.game_in_session == false)
        {
            // Only the fill is cleared here; the enabled state is left as it was.
            GetComponent<Image>().fillAmount = 0;
            return;
        }

        if(player_to_follow != null) {

            Vector3 below_player = player_to_follow.transform.position;
            below_player.y -= vertical_offset;

            // The point 3 world units below the player is converted to screen coordinates.
            transform.position = Camera.main.WorldToScreenPoint(below_player);
        }
        else
        {
            GetComponent<Image>().fillAmount = 0;
        }
    }
}
