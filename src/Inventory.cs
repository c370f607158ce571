/*
 * Keeps a player's coin count in a floating text that follows the player. In the "ReadyUp" scene
 * it also shows a start button above players not yet ready. The count starts at 1 in Start and in
 * ResetCoinCount, and CallUpdateScore passes it to the PlayerStats found by tag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public PlayerStats stats;
    public GameObject coin_count_text_prefab;
    public GameObject start_button_prefab;

    GameObject coin_count_text;
    GameObject start_button;

    /// <summary>
    /// Set to 1 in Start, so the first AddCoin shows "2".
    /// </summary>
    int coin_count;

    void Awake()
    {
        // Destroy original coin_count_text
        if (coin_count_text != null)
        {
            Destroy(coin_count_text);
        }
        // Create preview coin_count_text
        coin_count_text = Instantiate(coin_count_text_prefab, transform.position, Quaternion.Euler(0.0f,0.0f,0.0f));
        coin_count_text.GetComponent<FollowPlayerFromAbove>().SetPlayerToFollow(this.gameObject);

        // The stats object's tag is the player tag plus "_stats", for example "red_player" becomes
        // "red_player_stats", the tags GameManager reads scores from.
        if(GameObject.FindWithTag(this.gameObject.tag + "_stats") != null)
        {
            stats = GameObject.FindWithTag(this.gameObject.tag + "_stats").GetComponent<PlayerStats>();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Players already marked ready get no start button.
        if (SceneManager.GetActiveScene().name == "ReadyUp" && !GetComponent<PlayerReady>().ready)
        {
            start_button = Instantiate(start_button_prefab, transform.position, Quaternion.Euler(0.0f, 0.0f, 0.0f));
            start_button.GetComponent<FollowPlayerFromAbove>().SetPlayerToFollow(this.gameObject);
        }
        coin_count = 1;
    }

    public void AddCoin()
    {
        coin_count++;
        coin_count_text.GetComponent<TextMesh>().text = coin_count.ToString();
    }

    public void AddCoins(int coins = 1)
    {
        this.coin_count += coins;
        coin_count_text.GetComponent<TextMesh>().text = coin_count.ToString();
    }

    public void ResetCoinCount()
    {
        coin_count = 1;
        // The count returns to 1 while the label is blanked, so no number shows until the next
        // coin.
        coin_count_text.GetComponent<TextMesh>().text = string.Empty;
    }

    public int GetCoinCount()
    {
        return coin_count;
    }

    public void CallUpdateScore()
    {
        // Hands over the current count, including the starting 1.
        stats.score(coin_count);
    }

    public void DestroyCoinCountTextGameObject()
    {
        Destroy(coin_count_text);
    }

    public void DestroyStartButtonGameObject()
    {
        Destroy(start_button);
    }

    public void DisplayReadyText()
    {
        DestroyStartButtonGameObject();
        // The start button is removed first, so the label takes its place as the readiness marker.
        coin_count_text.GetComponent<TextMesh>().text= "Ready!";
    }
}
