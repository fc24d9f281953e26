using UnityEngine;

/// <summary>
/// Holds no behavior.
/// </summary>
public class SoundManager : MonoBehaviour {
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
