/*
 * Keeps the coin and diamond totals of the main screen in PlayerPrefs and on their labels, and
 * opens the screen's panels by their index in MainScreenObjs.
 */
using UnityEngine;

public class MainScreenButtonOnClick : MonoBehaviour {
	public GameObject[] MainScreenObjs;
	public UILabel coinLabel;
	public int coinNum;
	public UILabel diamonLabel;
	public int diamonNum;
	// Use this for initialization
	void Start () {
		UserHelper uh=new UserHelper();
		
		// The labels start from the saved totals, or from the inspector values of coinNum and
		// diamonNum before anything was saved.
		coinNum = PlayerPrefs.GetInt("PlayerCoin",coinNum);
		diamonNum = PlayerPrefs.GetInt("PlayerDiamon",diamonNum);
		coinLabel.text = coinNum.ToString();
		diamonLabel.text = diamonNum.ToString();
	}
	public void UpDateCoinLabel(int _coinNum)
	{
		// Amounts are added, so a negative value spends, and every change is written to
		// PlayerPrefs at once.
		coinNum += _coinNum;
		PlayerPrefs.SetInt("PlayerCoin",coinNum);
		coinLabel.text = coinNum.ToString();
	}
	public void UpDateDiamonLabel(int _diamonNum)
	{
		diamonNum += _diamonNum;
		PlayerPrefs.SetInt("PlayerDiamon",diamonNum);
		diamonLabel.text = diamonNum.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	    // Escape opens entry 7, so MainScreenObjs needs at least eight entries.
	    if(Input.GetKeyDown(KeyCode.Escape))
		{
			MainScreenObjs[7].SetActive(true);
		}
	}
	private void AllObjInActive()
	{
		// Deactivates every panel in MainScreenObjs.
		for (int i = 0; i < MainScreenObjs.Length; i++) {
			MainScreenObjs[i].SetActive(false);
		}
	}
	public void OnClickSetButton()
	{
		MainScreenObjs[0].SetActive(true);
	}
	public void PlayerLevelButton()
	{
		MainScreenObjs[1].SetActive(true);
	}
	public void WlanNetButton()
	{
		MainScreenObjs[2].SetActive(true);
	}
	public void MissionButton()
	{
		MainScreenObjs[3].SetActive(true);
		
	}
	public void CarTeamButton()
	{
		MainScreenObjs[4].SetActive(true);
	}
	public void UserAboutButton()
	{
		MainScreenObjs[5].SetActive(true);
	}

	public void ActiveCodeButton()
	{
		MainScreenObjs[6].SetActive(true);
	}


	public void QuitGame()
	{
		// Quitting is handed to DataBaseConnectionControl's shared instance.
		DataBaseConnectionControl._instance.quitGame();
	}
}
