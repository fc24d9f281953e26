using UnityEngine;

/// <summary>
/// One hint note; it only holds the text it is given.
/// </summary>
public class PreferSlot : MonoBehaviour {
    public UILabel descriptLabel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData(string str)
    {
        descriptLabel.text = str;
    }
}
