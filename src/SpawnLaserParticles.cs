/*
 * Leaves a trail of coloured particles behind a charging laser. The number of particles spawned
 * each frame, and how widely they scatter, both grow with the charge level set through
 * SetLaserChargeLevel. Each particle takes the laser's rotation and 85% of its velocity.
 */
using UnityEngine;

public class SpawnLaserParticles : MonoBehaviour
{
    public GameObject laser_particle_prefab;
    public string color = "red";

    private float laser_charge_level = 1f;
    private float max_particle_spread = 3f;
    private float min_particle_spread = 0.5f;

    public void SetLaserChargeLevel(float charge_level_in)
    {
        // The input is scaled by 10 and truncated, then clamped to at least 1. For example, 0.57
        // gives 5 and 0.05 gives 1, so an input from 0 to 1 yields a level from 1 to 10.
        laser_charge_level = (int)(charge_level_in * 100 / 10);
        if (laser_charge_level < 1)
        {
            laser_charge_level = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // The charge level is also the number of particles spawned per frame.
        for (int i = 0; i < this.laser_charge_level; i++)
        {
            SpawnLaserParticle();
        }
    }

    void SpawnLaserParticle()
    {
        Vector3 random_dir = Random.insideUnitSphere;

        // z is forced to -0.5, so every particle is offset along negative z in proportion to its
        // random spread.
        random_dir.z = -0.5f;

        float spread_step_amount = (max_particle_spread - min_particle_spread) / 10;
        // The step is (3 - 0.5) / 10 = 0.25, so the maximum spread is 0.25 times (level + 1). A
        // level of 5 gives 1.5, and a level of 10 gives 2.75.
        float particle_spread = spread_step_amount + laser_charge_level * spread_step_amount;

        float random_spread = Random.Range(0f, particle_spread);

        Vector3 spawn_location = transform.position + (random_dir * random_spread);

        GameObject instance = Instantiate(laser_particle_prefab, spawn_location, Quaternion.Euler(this.transform.rotation.eulerAngles));
        instance.GetComponent<DetermineColor>().SetMaterialGivenColorString(color);
        // Particles move at 85% of the laser's speed, so they drift behind it.
        instance.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * 0.85f;
    }


}
