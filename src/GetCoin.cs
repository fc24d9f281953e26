using UnityEngine;

public class GetCoin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	void Update () {
	}

	public void DestroyCoin()
	{
		// Destroys the parent object, so the whole coin hierarchy goes, not only this object.
		Destroy(gameObject.transform.parent.gameObject);
	}
}
