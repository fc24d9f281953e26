using UnityEngine;

public class InPutManager : MonoBehaviour {

	public UILabel speedUI;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
