using UnityEngine;

public class Autodestroy : MonoBehaviour {

    public float time_to_destruction = 0.25f;
	// Use this for initialization
	void Start () {
        // Destroys the object this many seconds after it starts.
        Destroy(gameObject, time_to_destruction);
	}
}
