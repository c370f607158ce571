using System.Collections;
using UnityEngine;

/// <summary>
/// Gives a shield on spawn that ends when the player presses Action1 or moves the left stick; pickup
/// shields ignore input and last their full duration.
/// </summary>
public class Invincibiity : MonoBehaviour
{
    public bool invicible;
    bool pickupObtained;
    public AudioClip pickup_sound;
    public GameObject shield;
    GameObject shieldInstance;

    /// <summary>
    /// Spawn shield lasts 2s; pickup shield 3s, flashing for the final 1s.
    /// </summary>
    float spawn_invincibility_duration = 2.0f;
    float powerup_invincibility_duration = 3.0f;
    float flash_duration = 1.0f;

    void Start()
    {
        StartCoroutine(SpawnInvincibility());
    }

    // When the player presses a key, they are no longer invincible
    void Update()
    {
        InControl.UnityInputDevice controller = GetComponent<PlayerController>().controller;

        if (controller != null)
        {
            if(!pickupObtained)
            {
                if (controller.GetControl(InControl.InputControlType.Action1).IsPressed)
                {
                    DestroyShield();
                }
                else if (controller.LeftStickX != 0 || controller.LeftStickY != 0)       // stop invincibility when user moves
                {
                    DestroyShield();
                }
                return;
            }
        }
    }

    private void SpawnShield()
    {
        // A shield that is still up gives way to the new one.
        DestroyShield();
        invicible = true;
        shieldInstance = Instantiate(shield, transform.position, Quaternion.identity);
        shieldInstance.GetComponent<FollowPlayer>().SetPlayerToFollow(this.gameObject);
    }

    // End Invincibility by removing shield and flag
    private void DestroyShield()
    {
        // Guarded so a second call after the shield is gone leaves the invincible flag as it is.
        if (shieldInstance != null)
        {
            invicible = false;
            Destroy(shieldInstance);
        }
    }

    // When the player encounters an invincibility collectible, make them invincible
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("invincibility_powerup"))
        {
            // A pickup during an active shield replaces it; the earlier timer then leaves the new
            // shield alone.
            StartCoroutine(PickupInvincibility());
            StartCoroutine(FlashShield());
            AudioSource.PlayClipAtPoint(this.pickup_sound, Camera.main.transform.position);
            Destroy(other.gameObject);
        }
    }

    IEnumerator SpawnInvincibility()
    {
        this.SpawnShield();
        GameObject spawn_shield = shieldInstance;
        pickupObtained = false;
        yield return new WaitForSeconds(spawn_invincibility_duration);
        if (shieldInstance == spawn_shield)
        {
            DestroyShield();
        }
    }

    IEnumerator PickupInvincibility()
    {
        this.SpawnShield();
        GameObject pickup_shield = shieldInstance;
        pickupObtained = true;
        yield return new WaitForSeconds(powerup_invincibility_duration);
        if (shieldInstance == pickup_shield)
        {
            pickupObtained = false;
            DestroyShield();
        }

    }

    IEnumerator FlashShield()
    {
        // wait for all but the last flash_duration seconds
        yield return new WaitForSeconds(powerup_invincibility_duration - flash_duration);

        // At 0.125s per half cycle, the 1s flash alternates clear and white four times and ends
        // white.
        float flash_delay = 0.125f;
        float total_effect_time = 0.0f;
        while (total_effect_time < flash_duration)
        {
            
            if (shieldInstance != null)
            {
                shieldInstance.GetComponent<SpriteRenderer>().color = Color.clear;
            }
            yield return new WaitForSeconds(flash_delay);
            total_effect_time += flash_delay;
            if (shieldInstance != null)
            {
                shieldInstance.GetComponent<SpriteRenderer>().color = Color.white;
            }
            yield return new WaitForSeconds(flash_delay);
            total_effect_time += flash_delay;
        }
    }

    public bool IsInvincible()
    {
        return invicible;
    }

    public void SetInvincible(bool bool_in)
    {
        invicible = bool_in;
    }

}
