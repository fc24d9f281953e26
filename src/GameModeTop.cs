using UnityEngine;

/// <summary>
/// Shows the stored coin and diamond counts once, when the screen opens.
/// </summary>
public class GameModeTop : MonoBehaviour {

	public UILabel coinNumLabel;
	public UILabel diamonNumLabel;

	// Use this for initialization
	void Start () {
		coinNumLabel.text = PlayerPrefs.GetInt ("PlayerCoin").ToString();
		diamonNumLabel.text = PlayerPrefs.GetInt ("PlayerDiamon").ToString();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
