/*
 * A pickup spawner that places a random powerup at its position every 15 to 44 seconds while a
 * game is in session. It plays its particle system only while a powerup it spawned still exists.
 * Each powerup removes itself after SpawnRateMin seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPickup : MonoBehaviour
{
    public List<GameObject> common_powerups;
    public List<GameObject> uncommon_powerups;
    public List<GameObject> rare_powerups;

    public float common_rarity = 0.5f;
    public float uncommon_rarity = 0.35f;
    public float rare_rarity = 0.15f;

    public int SpawnRateMin = 15;
    public int SpawnRateMax = 45;

    private ParticleSystem ps;
    private GameObject current_powerup_instance;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        ps.Stop();
        StartCoroutine(SpawnPickupPrefab());
    }

    /// <summary>
    /// Destroyed powerups compare equal to null, so the particles stop once the current powerup
    /// expires or is collected.
    /// </summary>
    void Update()
    {
        if (current_powerup_instance != null)
        {
            if (ps.isStopped)
            {
                ps.Play();
            }
        }
        else
        {
            ps.Stop();
        }
    }

    IEnumerator SpawnPickupPrefab()
    {
        while (true)
        {

            float random_rarity = Random.Range(0f, 1f);

            List<GameObject> selected_rarity;

            // Rare wins on a first roll of 0.15 or less. Otherwise a fresh roll picks uncommon at
            // 0.35 or less. Overall that is 15% rare, about 29.75% uncommon and about 55.25%
            // common.
            if (random_rarity <= rare_rarity)
            {
                selected_rarity = rare_powerups;
            }
            else
            {
                random_rarity = Random.Range(0f, 1f);
                if (random_rarity <= uncommon_rarity)
                {
                    selected_rarity = uncommon_powerups;
                }
                else
                {
                    selected_rarity = common_powerups;
                }
            }

            // The wait and spawn happen only when the chosen list has entries.
            if (selected_rarity.Count > 0)
            {
                int random_powerup_index = Random.Range(0, selected_rarity.Count);
                // The integer Random.Range excludes the maximum, so with the defaults the wait is
                // 15 to 44 seconds.
                int TimeToWait = Random.Range(SpawnRateMin, SpawnRateMax);
                yield return new WaitForSeconds(TimeToWait);

                if (GameManager.game_in_session == true)
                {
                    current_powerup_instance = Instantiate(selected_rarity[random_powerup_index], transform.position, Quaternion.Euler(0, 0, 0));
                    // The powerup is removed after SpawnRateMin seconds, which with the defaults
                    // always comes before the next spawn.
                    Destroy(current_powerup_instance, SpawnRateMin);
                }
            }
        }
    }
}
