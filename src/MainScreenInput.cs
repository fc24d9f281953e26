using UnityEngine;
using Mono.Data.Sqlite;

public class MainScreenInput : MonoBehaviour {

	public static MainScreenInput instance;
	public float speed;
	public UIInput input;
	// Use this for initialization
	void Start () {
		// instance is assigned in Start, so it is null for callers that run before this object's
		// first Start.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void InputAddSpeed()
	{

	}
	public void InputReduceSpeed()
	{
	}
}
