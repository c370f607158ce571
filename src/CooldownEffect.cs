using UnityEngine;
using System.Collections;

public class CooldownEffect : MonoBehaviour {

    IEnumerator Shake(float total_effect_time)
    {
        // Ten jumps each wait a twentieth of the time, so the shake lasts half of it, e.g. 2 s
        // gives ten 0.1 s steps. Each jump is taken from the unshaken position, and the last is
        // undone at the end.
        Vector3 offset = Vector3.zero;
        for(int i = 0; i < 10; ++i)
        {
            Vector3 new_position = Random.insideUnitCircle;
            float distance_from_origin = 0.15f;
            Vector3 original_position = transform.position - offset;
            offset = new_position * distance_from_origin;
            transform.position = original_position + offset;
            yield return new WaitForSeconds(total_effect_time / 20.0f);
        }
        transform.position -= offset;
    }

    public void StartEffect(float total_effect_time)
    {
        StartCoroutine(Shake(total_effect_time));

    }

}
