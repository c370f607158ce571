/*
 * Coin pickup worth value coins: any collider with an Inventory collects it, the sound plays at
 * the camera, and the pickup destroys itself.
 */
using UnityEngine;


public class MultipleCoinDrop : MonoBehaviour
{
    public AudioClip coinSound;
    public int value = 5;

    private void OnTriggerEnter(Collider coll)
    {
        Inventory inv = coll.GetComponent<Inventory>();
        if (inv != null)
        {
            inv.AddCoins(value);
            AudioSource.PlayClipAtPoint(coinSound, Camera.main.transform.position);
            Destroy(gameObject);
        }
    }
}
