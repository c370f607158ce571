using UnityEngine;

public class PlayerReady : MonoBehaviour
{
    public bool ready;
    public AudioClip ready_up_sound;
    GameObject game_manager;
    // Start is called before the first frame update
    void Start()
    {
        game_manager = GameObject.FindWithTag("game_manager");
        // A player who readied up before the scene reloaded is restored from the game manager's
        // record.
        ready = game_manager.GetComponent<GameManager>().PlayerHasReadiedUp(this.tag);
        if (game_manager.GetComponent<GameManager>().ready_up_phase && ready) {
            ReadyUp();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // if we have connected a controller AND pressed the options (menu) button
        if (this.GetComponent<PlayerController>().controller != null && game_manager != null && game_manager.GetComponent<GameManager>().ready_up_phase && !ready && this.GetComponent<PlayerController>().controller.MenuWasPressed) {
            AudioSource.PlayClipAtPoint(ready_up_sound, Camera.main.transform.position);
            ReadyUp();
        }
    }

    void ReadyUp() {
        ready = true;
        // The ready flag is set first, and the game manager is told using this player's tag.
        game_manager.GetComponent<GameManager>().AddReadyPlayer(this.tag);
        this.GetComponent<Inventory>().DisplayReadyText();
    }
}
