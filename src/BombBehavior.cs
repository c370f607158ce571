using UnityEngine;

public class BombBehavior : MonoBehaviour {

    /// <summary>
    /// Set when the bomb is fired; a shot bomb cannot be picked up.
    /// </summary>
    public bool is_shot = false;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
