/*
 * Decides when a player ship is destroyed and what follows. OnTriggerEnter sorts each hit by the
 * other object's tag (ordinary laser, fully charged laser, saw or explosion). It then checks the
 * Invincibiity, FireLaser shield and PlayerReady components to see whether the ship is spared, and
 * calls DestroyShip, DeflectLaser or StealCoins. OnCollisionEnter handles asteroid impacts by
 * relative speed. DestroyShip acts once per ship: it drops one coin per held coin, plays a sound
 * and a particle effect, counts a death in the Main scene and destroys the ship. Kill, deflection
 * and death counts go to PlayerStats and the Inventory stats.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class Damage : MonoBehaviour {

    public static float asteroid_speed_to_kill_player = 7.5f;

    [Tooltip("The coin to drop to make player lose a coin")]
    public GameObject coin_prefab;
    public AudioClip coin_pickup_sound;
    public AudioClip ship_destroyed_sound;
    public AudioClip deflect_sound;

    [Tooltip("The particle effect for when the ship is destroyed")]
    public GameObject ship_destroyed_ps;

    /// <summary>
    /// Guards DestroyShip, so several hits landing before the deferred Destroy takes effect drop
    /// coins, play effects and count a death only once.
    /// </summary>
    private bool destroyed_ship = false;
    /// <summary>
    /// Coins asked of the victim per fully charged hit; the thief gets only what LoseScore reports
    /// as actually lost.
    /// </summary>
    private int thief_amount = 3;

    /// <summary>
    /// While true, explosion triggers are ignored; lasers, saws and asteroids still count.
    /// </summary>
    public bool immune_to_blast = false;

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("laser") || other.gameObject.CompareTag("laser_particle")) {
            // An invincible ship ignores ordinary lasers and leaves the laser object alive.
            if (!GetComponent<Invincibiity>().IsInvincible()) {
                if (!GetComponent<FireLaser>().ShieldIsUp()) {
                    // The laser is consumed only when it kills; with the shield up it is sent back
                    // instead.
                    Destroy(other.gameObject);
                    if (SceneManager.GetActiveScene().name == "Main") {
                        // The killer's stats are found from the colour in the laser object's name,
                        // so prefab names must keep the colour word; a shooter already destroyed
                        // still gets the kill.
                        if (other.gameObject.name.Contains("Red")) {
                            GameObject.FindWithTag("red_player_stats").GetComponent<PlayerStats>().players_killed += 1;
                        } else if (other.gameObject.name.Contains("Blue")) {
                            GameObject.FindWithTag("blue_player_stats").GetComponent<PlayerStats>().players_killed += 1;
                        } else if (other.gameObject.name.Contains("Green")) {
                            GameObject.FindWithTag("green_player_stats").GetComponent<PlayerStats>().players_killed += 1;
                        } else if (other.gameObject.name.Contains("Orange")) {
                            GameObject.FindWithTag("orange_player_stats").GetComponent<PlayerStats>().players_killed += 1;
                        }
                    }
                    DestroyShip();
                } else {
                    // The shield turns ordinary lasers back. Fully charged lasers are handled
                    // below with no shield check.
                    DeflectLaser(other);
                }
            }
        } else if (other.gameObject.CompareTag("fully_charged_laser")) {
            if (!GetComponent<Invincibiity>().IsInvincible()) {
                // Destroy is deferred to the end of the frame, so this ship's Inventory can still
                // be read when StealCoins runs just after.
                DestroyShip();
                if (SceneManager.GetActiveScene().name == "Main") {
                    StealCoins(other.gameObject);
                    AudioSource.PlayClipAtPoint(coin_pickup_sound, Camera.main.transform.position, 1.5f);
                }
            } else {
                // Unlike an ordinary laser, a charged laser is removed when it hits an invincible
                // ship.
                Destroy(other.gameObject);
            }
        } else if (other.gameObject.CompareTag("saw")) {
            // Ships already marked ready are spared by saws, as are invincible ones.
            if (!GetComponent<Invincibiity>().IsInvincible() && !GetComponent<PlayerReady>().ready) {
                DestroyShip();
            }
        } else if (other.gameObject.CompareTag("explosion")) {
            // A bomb's blast spares the bomber, who is immune to blasts just then.
            if (!immune_to_blast && !GetComponent<Invincibiity>().IsInvincible()) {
                DestroyShip();
            }
        }
    }

    /// <summary>
    /// Reverses the laser's velocity exactly, e.g. (20, 0, 0) becomes (-20, 0, 0), and credits the
    /// shielding ship with a deflection.
    /// </summary>
    void DeflectLaser(Collider other) {
        AudioSource.PlayClipAtPoint(deflect_sound, Camera.main.transform.position);
        Vector3 temp_vel = other.gameObject.GetComponent<Rigidbody>().velocity;
        other.gameObject.GetComponent<Rigidbody>().velocity = temp_vel * -1.0f;
        // Layer 0 lies outside 10 to 13, the range that StealCoins and DetermineColor tie to a
        // player colour.
        other.gameObject.layer = 0;
        GetComponent<Inventory>().stats.shots_deflected += 1;
    }

    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.CompareTag("asteroid")) {
            // Speed and invincibility are checked at every contact, so a ship resting on an
            // asteroid can still die once its invincibility ends.
            if (IsHighSpeedCollision(collision) && !GetComponent<Invincibiity>().IsInvincible()) {
                DestroyShip();
            }
            if (collision.gameObject.tag.Contains("_player")) {
                Debug.Log("Bounce!!!");
                Vector3 temp_vel = collision.gameObject.GetComponent<Rigidbody>().velocity;
                collision.gameObject.GetComponent<Rigidbody>().velocity = temp_vel * -1.0f;
                temp_vel = GetComponent<Rigidbody>().velocity;
                GetComponent<Rigidbody>().velocity = temp_vel * -1.0f;
            }
        }
    }

    void OnCollisionStay(Collision collision) {
        // Re-running the enter logic each physics step keeps long contacts checked, not only the
        // first touch.
        OnCollisionEnter(collision);
    }

    void StealCoins(GameObject laser) {
        string stealer = string.Empty;

        // Layers 10 to 13 are the ones DetermineColor.SetMaterialGivenColorString gives red, blue,
        // green and orange; any other layer steals nothing.
        if (laser.layer == 10) {
            stealer = "red_player";
        } else if (laser.layer == 11) {
            stealer = "blue_player";
        } else if (laser.layer == 12) {
            stealer = "green_player";
        } else if (laser.layer == 13) {
            stealer = "orange_player";
        } else {
            return;
        }
        // A shooter destroyed before its laser lands has no coins to take the score into.
        GameObject thief = GameObject.FindWithTag(stealer);
        if (thief == null) {
            return;
        }
        // Coins move rather than appear: if LoseScore reports 1 lost, the thief gains 1, not 3.
        int lost = GetComponent<Inventory>().stats.LoseScore(thief_amount);
        thief.GetComponent<Inventory>().AddCoins(lost);
    }

    /// <summary>
    /// Only the relative speed decides, with a fixed threshold of 10; asteroid_speed_to_kill_player
    /// is not used.
    /// </summary>
    bool IsHighSpeedCollision(Collision collision) {
        // E.g. a ship at 6 and an asteroid at 5 meeting head-on give a relative speed of 11, over
        // 10, and the ship dies; exactly 10 does not kill.
        float speed_for_kill = 10f;
        if (collision.relativeVelocity.magnitude > speed_for_kill) {
            return true;
        } else {
            return false;
        }
    }

    void SpawnCoin() {
        Vector2 orbit = Random.insideUnitCircle;
        Instantiate(coin_prefab, this.transform.position, Quaternion.Euler(0, 0, 0));
    }

    void DestroyShip() {
        if (!destroyed_ship) {
            destroyed_ship = true;
            // In the ReadyUp scene, an unready ship also removes its start button.
            if (SceneManager.GetActiveScene().name == "ReadyUp") {
                if (!GetComponent<PlayerReady>().ready) {
                    GetComponent<Inventory>().DestroyStartButtonGameObject();
                }
            }

            GetComponent<Inventory>().DestroyCoinCountTextGameObject();
            // One coin per coin held, read again on each pass after the counter text is gone.
            for (int i = 0; i < GetComponent<Inventory>().GetCoinCount(); i++) {
                SpawnCoin();
            }
            AudioSource.PlayClipAtPoint(ship_destroyed_sound, Camera.main.transform.position);
            Instantiate(ship_destroyed_ps, this.transform.position, Quaternion.Euler(0, 0, 0));
            // Deaths count only in Main, matching the kill counts above.
            if (SceneManager.GetActiveScene().name == "Main") {
                GetComponent<Inventory>().stats.deaths += 1;
            }
            // Comes last so coins, sound and particles are all placed at the ship first.
            Destroy(gameObject);
        }
    }
}
