/*
 * Handles a player's fire button. Holding it charges a shot, drains energy and briefly raises a
 * spinning shield. Releasing it fires a laser whose speed and size grow with the charge, or throws
 * or sets off a bomb instead. Pressing during the 0.5 second reload gives a weak fizzle shot.
 * Update reads the controller from PlayerController and drives the charge, fire and reload state,
 * while FixedUpdate adds charge and spins the shield. Energy, LaserGauge, BombExplosion and Damage
 * (through ShieldIsUp) all depend on this state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using System.Collections;
using InControl;

public class FireLaser : MonoBehaviour
{
    public GameObject laser_prefab;
    public GameObject BombPickup;

    private GameObject bomb;

    /// <summary>
    /// Base speed for every shot and for thrown bombs; fizzle shots travel at half of it.
    /// </summary>
    private float laser_speed = 35.0f;
    /// <summary>
    /// This and added_laser_size grow while charging and go back to 0 and 1 in ResetCharge after
    /// every shot.
    /// </summary>
    private float added_laser_speed = 0.0f;
    private float added_laser_size = 1.0f;
    /// <summary>
    /// Seconds of charge so far; LaserCanCharge stops further charging once it reaches
    /// max_charge_time, 1 second.
    /// </summary>
    private float elapsed_charge_time = 0.0f;
    private float max_charge_time = 1.0f;
    /// <summary>
    /// Set at full charge; it picks the laser's tag in Fire and keeps FullyChargedEffect looping.
    /// </summary>
    private bool fully_charged_laser = false;
    [Tooltip("The sound played when the player fires the laser")]
    public AudioClip laser_sound;

    [Tooltip("The sound played when the player 'charge fires' the laser")]
    public AudioClip fizzle_sound;
    /// <summary>
    /// Becomes true when the button is let go during reload, so one held press gives at most one
    /// fizzle.
    /// </summary>
    private bool a_released = false;
    private float particle_speed_multiplier = 10f;

    private GameObject laser_gauge;
    /// <summary>
    /// Cleared for 0.15 seconds after each fizzle by FizzleCooldown.
    /// </summary>
    private bool can_fire_fizzle = true;

    /// <summary>
    /// False from each shot until the reload timer passes laser_reload_time, and kept false while
    /// fire is held on empty energy.
    /// </summary>
    private bool can_fire = true;
    private float elapsed_reload_time = 0f;
    private float laser_reload_time = 0.5f;
    public InControl.UnityInputDevice controller;
    /// <summary>
    /// True from the first charging frame until release fires; release fires only when this is set.
    /// </summary>
    public bool loaded = false;
    private Energy energy_comp;
    public GameObject charge_particle_prefab;

    public GameObject shield_particle;
    /// <summary>
    /// The shield lasts only through the first 0.35 seconds of charge; after that Update removes
    /// it.
    /// </summary>
    private const float charge_shield_duration = 0.35f;
    private const float shield_rotation_speed = 1000f;
    private GameObject front_particle;
    private GameObject back_particle;
    private GameObject left_particle;
    private GameObject right_particle;
    /// <summary>
    /// Damage reads this to deflect ordinary lasers; it stays true 0.15 seconds after the shield
    /// particles go.
    /// </summary>
    private bool shield_up = false;

    // Use this for initialization
    void Start()
    {
        elapsed_reload_time = 0f;
        if (tag.Contains("red"))
        {
            laser_gauge = GameObject.FindWithTag("red_laser_gauge");
        }
        else if (tag.Contains("blue"))
        {
            laser_gauge = GameObject.FindWithTag("blue_laser_gauge");
        }
        else if (tag.Contains("green"))
        {
            laser_gauge = GameObject.FindWithTag("green_laser_gauge");
        }
        else if (tag.Contains("orange"))
        {
            laser_gauge = GameObject.FindWithTag("orange_laser_gauge");
        }
        laser_gauge.GetComponent<LaserGauge>().SetPlayerToFollow(gameObject);
        energy_comp = GetComponent<Energy>();
    }

    public bool ShieldIsUp() {
        return shield_up;
    }

    public bool LaserCanCharge()
    {
        return elapsed_charge_time < max_charge_time;
    }

    void Update()
    {
        // Nothing charges, fires or reloads while no game is in session.
        if (GameManager.game_in_session)
        {
            controller = GetComponent<PlayerController>().controller;
            if (controller != null)
            {
                // Charge Fire
                if (controller.GetControl(InControl.InputControlType.Action1).IsPressed && !energy_comp.HasRemainingEnergy())
                {
                    // Holding fire with no energy blocks firing and starts one 0.75 second Energy
                    // cooldown at a time.
                    can_fire = false;
                    if (!energy_comp.CooldownActive())
                    {
                        energy_comp.StartCooldown(0.75f);
                    }
                }
                if (controller.GetControl(InControl.InputControlType.Action1).IsPressed && can_fire)
                {
                    if (LaserCanCharge())
                    {
                        ChargeLaser();
                        if (elapsed_charge_time < charge_shield_duration) {
                            // loaded is still false only on the first frame of a press, so the
                            // shield spawns once per press.
                            if (!loaded) {
                                SpawnShield();
                            }
                        } else {
                            DestroyShield();
                        }
                    }
                    else if (!fully_charged_laser)
                    {
                        // At 1 second of charge the effect coroutine starts once and runs until
                        // the shot goes.
                        fully_charged_laser = true;
                        StartCoroutine(FullyChargedEffect());
                    }
                    loaded = true;
                }
                else if (loaded && can_fire)
                {
                    // Button released with a charge held: fire the normal, charged or bomb shot
                    // and drop any shield.
                    loaded = false;
                    Fire(false);
                    DestroyShield();
                }
                else if (controller.GetControl(InControl.InputControlType.Action1).IsPressed && can_fire)
                {
                    // Quick Shot
                    can_fire = false;
                    elapsed_reload_time = 0.3f;
                   
                }

                if (!can_fire)
                {
                    if (controller.GetControl(InControl.InputControlType.Action1))
                    {
                        // Laser Fizzel
                        if (can_fire_fizzle && a_released)
                        {
                            // Needs the button released since firing was blocked, and 0.15 seconds
                            // since the last fizzle.
                            can_fire_fizzle = false;
                            a_released = false;
                            Fire(true);
                            StartCoroutine(FizzleCooldown());
                        }
                    }
                    else
                    {
                        // Any frame with the button up during reload allows the next press to
                        // fizzle.
                        a_released = true;
                    }
                }
                
                // The timer runs only while firing is blocked, so a shot reloads in 0.5 seconds.
                if (!can_fire)
                {
                    elapsed_reload_time += Time.deltaTime;
                }
                // E.g. at 60 frames per second the timer needs about 30 frames to pass 0.5; firing
                // is then allowed and the timer restarts at 0.
                if (elapsed_reload_time > laser_reload_time)
                {
                    can_fire = true;
                    elapsed_reload_time = 0f;
                }
            }
        }
    }

    void FixedUpdate() {
        // Unlike Update, this also does nothing while paused.
        if (controller != null && !GameManager.paused && GameManager.game_in_session) {
            // Adds charge each physics step, on top of the charge Update adds each frame.
            if (controller.GetControl(InControl.InputControlType.Action1).IsPressed && can_fire && LaserCanCharge()) {
                ChargeLaser();
                if (elapsed_charge_time < charge_shield_duration) {
                    // ActivateShield runs only here, at the physics rate.
                    if (loaded) {
                        ActivateShield();
                    }
                }
            }
        }
    }

    void SpawnShield() {
        // Raised at once, so Damage deflects from the very first charging frame.
        shield_up = true;
        float spawn_distance = 2.0f;
        // The four particles sit 2 units above, right, below and left of the ship and 1 unit back
        // in z; e.g. the front one is at the ship's position plus (0, 2, -1).
        front_particle = Instantiate(shield_particle, this.transform.position + (new Vector3(0, 1, -0.5f) * spawn_distance), Quaternion.Euler(transform.rotation.eulerAngles));
        right_particle = Instantiate(shield_particle, this.transform.position + (new Vector3(1, 0, -0.5f) * spawn_distance), Quaternion.Euler(transform.rotation.eulerAngles));
        back_particle = Instantiate(shield_particle, this.transform.position + (new Vector3(0, -1, -0.5f) * spawn_distance), Quaternion.Euler(transform.rotation.eulerAngles));
        left_particle = Instantiate(shield_particle, this.transform.position + (new Vector3(-1, 0, -0.5f) * spawn_distance), Quaternion.Euler(transform.rotation.eulerAngles));
        // Each particle removes itself once the ship is gone, or 1.5 seconds after it starts, as
        // DestroyWhenPlayerDead does.
        front_particle.GetComponent<DestroyWhenPlayerDead>().SetPlayer(gameObject);
        right_particle.GetComponent<DestroyWhenPlayerDead>().SetPlayer(gameObject);
        back_particle.GetComponent<DestroyWhenPlayerDead>().SetPlayer(gameObject);
        left_particle.GetComponent<DestroyWhenPlayerDead>().SetPlayer(gameObject);
        // Trails take the ship's colour from its tag.
        front_particle.GetComponent<DetermineColor>().SetMaterial(gameObject);
        right_particle.GetComponent<DetermineColor>().SetMaterial(gameObject);
        back_particle.GetComponent<DetermineColor>().SetMaterial(gameObject);
        left_particle.GetComponent<DetermineColor>().SetMaterial(gameObject);
        front_particle.GetComponent<TrailRenderer>().startWidth = 1.5f;
        right_particle.GetComponent<TrailRenderer>().startWidth = 1.5f;
        back_particle.GetComponent<TrailRenderer>().startWidth = 1.5f;
        left_particle.GetComponent<TrailRenderer>().startWidth = 1.5f;
        front_particle.GetComponent<TrailRenderer>().endWidth = 1f;
        right_particle.GetComponent<TrailRenderer>().endWidth = 1f;
        back_particle.GetComponent<TrailRenderer>().endWidth = 1f;
        left_particle.GetComponent<TrailRenderer>().endWidth = 1f;
    }

    void ActivateShield() {
        // If any particle is already gone, none of them spin.
        if (front_particle != null && right_particle != null && back_particle != null && left_particle != null) {
            // Turns at 1000 degrees per second about the z axis through the ship, so a 0.02 second
            // step moves each particle 20 degrees; copying the ship's velocity keeps the ring
            // moving with it.
            front_particle.transform.RotateAround(transform.position, new Vector3(0f, 0f, 1f), shield_rotation_speed * Time.deltaTime);
            front_particle.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
            right_particle.transform.RotateAround(transform.position, new Vector3(0f, 0f, 1f), shield_rotation_speed * Time.deltaTime);
            right_particle.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
            back_particle.transform.RotateAround(transform.position, new Vector3(0f, 0f, 1f), shield_rotation_speed * Time.deltaTime);
            back_particle.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
            left_particle.transform.RotateAround(transform.position, new Vector3(0f, 0f, 1f), shield_rotation_speed * Time.deltaTime);
            left_particle.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
        }
    }

    void DestroyShield() {
        if (front_particle != null) {
            Destroy(front_particle);
        }
        if (right_particle != null) {
            Destroy(right_particle);
        }
        if (back_particle != null) {
            Destroy(back_particle);
        }
        if (left_particle != null) {
            Destroy(left_particle);
        }
        // shield_up falls only after this delay, so a laser arriving just after release is still
        // deflected.
        StartCoroutine(DelayPuttinShieldDown());
    }

    IEnumerator DelayPuttinShieldDown() {
        yield return new WaitForSeconds(0.15f);
        shield_up = false;
    }

    /// <summary>
    /// Each call adds the time of its frame or fixed step, so the charge grows at the same pace at
    /// any frame rate.
    /// </summary>
    void ChargeLaser() {
        // Charging costs 0.25 energy per second.
        energy_comp.DecreaseEnergy(0.25f);
        float time_interval = Time.deltaTime;
        elapsed_charge_time += time_interval;
        float speed_increase_target = 35f;
        float size_increase_target = 3.5f;
        // A full charge adds about 35 speed and 3.5 size.
        float speed_increase = time_interval * speed_increase_target;
        float size_increase = time_interval * size_increase_target;
        added_laser_speed = added_laser_speed + speed_increase;
        added_laser_size = added_laser_size + size_increase;
        // ResetCharge leaves this flag set, so the first charge of the next press clears it here.
        fully_charged_laser = false;
        // The gauge shows charge against 1 second, e.g. 0.5 seconds fills it halfway.
        laser_gauge.GetComponent<LaserGauge>().SetFillAmount(elapsed_charge_time / max_charge_time);

        ChargingEffect();
    }

    void ChargingEffect()
    {
        // The Vector2 parameter keeps only x and y of the sphere point. A point at the centre
        // becomes (0.5, 0.5), so particles never spawn right on the ship.
        Vector3 particle_spawn_position = AvoidRandomZero(Random.insideUnitSphere);
        particle_spawn_position.z = -0.5f;
        // With integer arguments the upper bound is excluded, giving 5 or 6; the z of -0.5 is
        // scaled as well, placing the particle 2.5 or 3 units back.
        float particle_spawn_distance = UnityEngine.Random.Range(5, 7);
        Vector3 particle_location = transform.position + (particle_spawn_position * particle_spawn_distance);
        GameObject charge_particle = Instantiate(charge_particle_prefab, particle_location, Quaternion.Euler(transform.rotation.eulerAngles));
        // Particles home faster as charge grows: speed 5 at the start, 10 at 0.5 seconds, 15 at
        // full charge.
        charge_particle.GetComponent<GoToPlayer>().SetPlayerToFollow(gameObject, 5.0f + (elapsed_charge_time * particle_speed_multiplier));
    }

    IEnumerator FullyChargedEffect()
    {
        // Sends one particle outward every 0.1 seconds until the release fire clears loaded or a
        // new charge clears fully_charged_laser.
        while (loaded && fully_charged_laser)
        {
            GameObject charge_particle = Instantiate(charge_particle_prefab, transform.position, Quaternion.Euler(transform.rotation.eulerAngles));
            charge_particle.GetComponent<GoToPlayer>().MoveAwayFromPlayer(gameObject);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public static Vector2 AvoidRandomZero(Vector2 vect2)
    {
        // Mathf.Approximately allows for float error, so tiny components also count as zero.
        if ( Mathf.Approximately(vect2.x, 0) && Mathf.Approximately(vect2.y, 0))
        {
            return new Vector2(0.5f, 0.5f);
        }
        return vect2;
    }

    public void Fire(bool is_fizzle_shot)
    {
        // Set first, so bomb throws and detonations also start the reload.
        can_fire = false;
        Vector3 dir = GetComponent<PlayerMovement>().GetMovmentDirection();
        Vector3 player_pos = this.transform.position;
        Vector3 rotation = this.transform.rotation.eulerAngles;

        // A shot that isn't a fizzle sets off the bomb that is out, or else fires the bomb held;
        // either way no laser leaves.
        BombExplosion bomb_explosion = GetComponent<BombExplosion>();
        if (!is_fizzle_shot && bomb_explosion.has_bomb_out)
        {
            // Detonates the bomb kept from the earlier throw; any charge is thrown away.
            bomb_explosion.Explode(bomb);
            bomb_explosion.has_bomb_out = false;
            ResetCharge();
            return;
        }
        else if (!is_fizzle_shot && bomb_explosion.has_bomb)
        {
            bomb = Instantiate(BombPickup, player_pos, Quaternion.Euler(rotation));
            // Bombs fly at the base speed of 35 whatever the charge.
            bomb.GetComponent<Rigidbody>().velocity = dir * laser_speed;
            bomb.GetComponent<BombBehavior>().is_shot = true;
            bomb_explosion.has_bomb = false;
            bomb_explosion.has_bomb_out = true;
            ResetCharge();
            return;
        }

        if (fully_charged_laser)
        {
            // A fully charged shot is tagged apart, so Damage lets it pass shields and steal coins.
            laser_prefab.tag = "fully_charged_laser";
        }
        else
        {
            // The tag is set on the prefab itself, so the instance made below copies whichever tag
            // was set just now.
            laser_prefab.tag = "laser";
        }

        GameObject laser_bullet = Instantiate(laser_prefab, player_pos, Quaternion.Euler(rotation));
        // Scale grows as 1 plus 3.5 per second of charge, e.g. about 4.5 times the prefab's scale
        // at full charge.
        laser_bullet.transform.localScale *= added_laser_size;
        laser_bullet.GetComponent<SpawnLaserParticles>().SetLaserChargeLevel(elapsed_charge_time);

        if (!is_fizzle_shot)
        {
            // Normal, fully charged or normal laser
            AudioSource.PlayClipAtPoint(laser_sound, Camera.main.transform.position);
            // Speed is 35 plus 35 per second of charge, e.g. 52.5 at 0.5 seconds and about 70 at
            // full.
            laser_bullet.GetComponent<Rigidbody>().velocity = dir * (laser_speed + added_laser_speed);
            // Costs 0.225 with no charge and about 0.375 at full charge, on top of the drain paid
            // while charging.
            energy_comp.DecreaseEnergyByAmount(0.15f * (1.5f + elapsed_charge_time));
        }
        else
        {
            // Quick shot
            float fizzle_sound_volume = 0.5f;
            float fizzle_speed_multiplier = 0.5f;
            AudioSource.PlayClipAtPoint(fizzle_sound, Camera.main.transform.position, fizzle_sound_volume);
            // Fizzle shots move at 17.5, leave no trail, vanish after 0.25 seconds and cost no
            // energy.
            laser_bullet.GetComponent<Rigidbody>().velocity = dir * (laser_speed * fizzle_speed_multiplier);
            laser_bullet.GetComponent<TrailRenderer>().enabled = false;
            Destroy(laser_bullet, 0.25f);
        }

        // Every way out of Fire resets the charge, so the next press starts from zero.
        ResetCharge();
    }

    void ResetCharge()
    {
        elapsed_charge_time = 0f;
        added_laser_speed = 0f;
        added_laser_size = 1f;

        laser_gauge.GetComponent<LaserGauge>().SetFillAmount(0f);
    }
    IEnumerator FizzleCooldown()
    {
        yield return new WaitForSeconds(0.15f);
        can_fire_fizzle = true;
    }
}
