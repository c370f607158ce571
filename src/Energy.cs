/*
 * Tracks a player's boost energy, from full at 2 downward, and mirrors it as a fraction on that
 * player's gauge, found by colour tag. FireLaser drains it through DecreaseEnergy and
 * DecreaseEnergyByAmount, and starts a cooldown when it runs out. Update refills it at 0.5 per
 * second only while neither Action1 nor Action3 is held and no cooldown runs.
 */
using UnityEngine;
using System.Collections;

public class Energy : MonoBehaviour {
    /// <summary>
    /// Refilling from empty at 0.5 per second takes 4 seconds.
    /// </summary>
    const float max_energy = 2.0f;
    private float current_energy;
    private float replenish_rate = 0.5f;
    private bool cooldown_active = false;
    private bool can_replenish = true;
    private GameObject energy_gauge;
    public AudioClip energy_depleted_sound;
    private bool sound_playing = false;

    // Use this for initialization
    void Start () {
        if (tag.Contains("red")) {
            energy_gauge = GameObject.FindWithTag("red_boost_gauge");
        } else if (tag.Contains("blue")) {
            energy_gauge = GameObject.FindWithTag("blue_boost_gauge");
        } else if (tag.Contains("green")) {
            energy_gauge = GameObject.FindWithTag("green_boost_gauge");
        } else if (tag.Contains("orange")) {
            energy_gauge = GameObject.FindWithTag("orange_boost_gauge");
        }
        energy_gauge.GetComponent<BoostGauge>().SetPlayerToFollow(gameObject);
        current_energy = max_energy;
    }

    private void Update() {
        InControl.UnityInputDevice controller = GetComponent<PlayerController>().controller;
        if (controller != null) {
            if (controller.GetControl(InControl.InputControlType.Action3).IsPressed || controller.GetControl(InControl.InputControlType.Action1).IsPressed) {
                // Holding either button stops the refill. It returns only once both are released
                // and no cooldown is active.
                can_replenish = false;
            } else if (!cooldown_active && !can_replenish && 
                !controller.GetControl(InControl.InputControlType.Action3).IsPressed &&
                !controller.GetControl(InControl.InputControlType.Action1).IsPressed) {
                can_replenish = true;
            }

            // The check comes before the add, so energy can pass 2 slightly, e.g. 1.999 plus one
            // 60 fps frame's 0.008 gives 2.007.
            if (can_replenish && current_energy < max_energy) {
                ReplenishEnergy();
            }

        }
    }

    public bool HasRemainingEnergy() {
        return current_energy > 0;
    }

    public bool CooldownActive() {
        return cooldown_active;
    }

    public bool CanReplenishEnergy() {
        return can_replenish;
    }

    public void DecreaseEnergy(float percentage = 1.0f) {
        // Drain scales with frame time: a percentage of 0.25, as ChargeLaser passes, costs 0.25
        // per second. Nothing clamps at zero, so energy can go negative and must climb above 0
        // before HasRemainingEnergy is true again.
        current_energy -= (Time.deltaTime * percentage);
        UpdateEnergyGauge();
    }

    public void DecreaseEnergyByAmount(float amount) {
        current_energy -= amount;
        UpdateEnergyGauge();
    }

    private void ReplenishEnergy() {
        current_energy += (Time.deltaTime * replenish_rate);

        UpdateEnergyGauge();
    }

    void UpdateEnergyGauge() {
        energy_gauge.GetComponent<BoostGauge>().SetFillAmount(current_energy / max_energy);
    }

    public void StartCooldown(float delay) {
        StartCoroutine(Cooldown(delay));
    }

    IEnumerator Cooldown(float delay) {
        // A call during a running cooldown does nothing, so delays never stack; refill stays off
        // for the whole delay.
        if (!cooldown_active) {
            cooldown_active = true;
            can_replenish = false;
            GetComponent<CooldownEffect>().StartEffect(delay);
            StartCoroutine(DepletedEnergySound());
            yield return new WaitForSeconds(delay);
            can_replenish = true;
            cooldown_active = false;
        }
    }

    IEnumerator DepletedEnergySound() {
        // Limits the depleted sound to one clip per second, however often cooldowns begin.
        if (!sound_playing) {
            sound_playing = true;
            AudioSource.PlayClipAtPoint(energy_depleted_sound, Camera.main.transform.position);
            yield return new WaitForSeconds(1.0f);
            sound_playing = false;
        }
    }
}
