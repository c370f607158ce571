using UnityEngine;

/// <summary>
/// Lives at most 1.5 seconds, and earlier if the player it was given is destroyed.
/// </summary>
public class DestroyWhenPlayerDead : MonoBehaviour {
    private GameObject player;
    private bool player_set = false;

    // Use this for initialization
    void Start() {
        Destroy(gameObject, 1.5f);
    }

    public void SetPlayer(GameObject player_in) {
        player = player_in;
        player_set = true;
    }
	
	// Update is called once per frame
	void Update () {
        // Without this flag an object that was never given a player would see null and destroy
        // itself at once.
        if (player_set) {
            if (player == null) {
                Destroy(gameObject);
            }
        }
	}
}
