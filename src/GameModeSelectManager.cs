/*
 * Drives the game mode selection screen as a singleton: it sets up background music and
 * PlayerPrefs defaults on Start, opens the career or coin challenge panel on click, and walks back
 * through panels on the back button. ModeNum holds the current depth: the mode buttons set it to 1
 * and record the opened panel in gameModeObjs[0], other scripts such as car slots also change it,
 * and OnClickBackButton undoes one step per press. The instance is set only in Start, so other
 * scripts can use it only after that has run.
 */
using UnityEngine;

public class GameModeSelectManager : MonoBehaviour {

	public static GameModeSelectManager instance;

	public GameObject modeSelectObj;
	public GameObject careerObj;
	public GameObject CoinChallengeObj;
	public GameObject CompitiveObj;
	public GameObject RewardObj;
	public GameObject levelEnsureObj;
	public GameObject selectCarObj;

	public UIButton	backButton;

	[HideInInspector]
	public GameObject[] gameModeObjs;
	public int	ModeNum;
	bool isCareer =false;
	bool isCoinChallenge =false;
	bool isJingJi =false;
	bool isReward = false;
	bool isOnClick = false;
	// 返回按钮动效
	UIPlayTween backButtonPlayTween;

	GameObject loadingObj;
	AsyncOperation async;
	bool isLoading = false;
	//	添加背景音乐
	GameObject musicObj;
	void Awake(){
	}

	// Use this for initialization
	void Start () {
		instance = this;
		// Music is created only when no BgMusic-tagged object exists and the Music setting is 0;
		// DontDestroyOnLoad keeps it across scenes, and the tag check stops a second copy when
		// this scene loads again.
		if(GameObject.FindGameObjectWithTag("BgMusic")==null&&PlayerPrefs.GetInt("Music")==0){
			musicObj = Resources.Load("Music/BgMusic") as GameObject;
			GameObject music=Instantiate(musicObj) as GameObject;
			DontDestroyOnLoad(music);
		}


		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		backButtonPlayTween = backButton.GetComponent<UIPlayTween>();

		// Each time this screen starts, GameModeType is reset to 1 and GameModeStarNum to 0.
		PlayerPrefs.SetInt("GameModeType",1);
		int gameModeStar = 0;
		PlayerPrefs.SetInt("GameModeStarNum",gameModeStar);

		ModeNum = 0;
	}

	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Hides the mode panels and clears the mode flags; each mode button calls this first so only
	/// its own panel stays open.
	/// </summary>
	public void AllObjEnActive(){
		modeSelectObj.SetActive (false);
		careerObj.SetActive (false);
		CoinChallengeObj.SetActive (false);
		CompitiveObj.SetActive (false);
		isCareer = false;
		isCoinChallenge = false;
		isJingJi =false;
		isReward = false;
	}
	public void OnClickCareerButton(){
		AllObjEnActive ();
			careerObj.SetActive (true);
			isCareer = true;
			ModeNum = 1;
			int AllpassLevelNum=PlayerPrefs.GetInt(string.Empty);
			careerObj.transform.GetChild(0).gameObject.SetActive(true);

			gameModeObjs[0] = careerObj.transform.GetChild(0).gameObject;
	}
	void OnClickCoinChallengeButton(){
		AllObjEnActive();
			CoinChallengeObj.SetActive (true);
			isCoinChallenge = true;
			ModeNum = 1;
			CoinChallengeObj.transform.GetChild(0).gameObject.SetActive(true);
			CoinChallengeObj.transform.GetChild(1).gameObject.SetActive(false);
			gameModeObjs[0] = CoinChallengeObj.transform.GetChild(0).gameObject;
	}
	void OnClickJingJiButton(){
		GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey("PLEASEEXPECT", Language.chinese),false);
	}
	void OnClickDaJiangButton(){
		GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey("PLEASEEXPECT", Language.chinese),false);
	}
	public void OnClickBackButton(){


		// Case 0 leaves this screen for the main screen's car selection; cases 1 to 4 show the
		// panel one step back, hide the current one, retarget the back button tween to the shown
		// panel and lower ModeNum, e.g. at 3 gameModeObjs[1] is shown and gameModeObjs[2] hidden.
		// Other values do nothing.
		switch(ModeNum){
		case 0:
			MainScreenObjManager.instance.gameLevelSelectObj.SetActive(false);
			MainScreenObjManager.instance.selectCarObj.SetActive(true);
			MainScreenObjManager.instance.carsObj.SetActive(true);
			backButtonPlayTween.GetComponent<UIPlayTween>().Play(false);
			modeSelectObj.SetActive (false);
			break;
		case 1:
			gameModeObjs[0].SetActive (false);
			modeSelectObj.SetActive (true);
			backButtonPlayTween.GetComponent<UIPlayTween>().tweenTarget = modeSelectObj;
			backButtonPlayTween.GetComponent<UIPlayTween>().Play(true);
			ModeNum --;
			break;
		case 2:
			gameModeObjs[0].SetActive (true);
			gameModeObjs[1].SetActive (false);
			backButtonPlayTween.GetComponent<UIPlayTween>().tweenTarget = gameModeObjs[0];
			backButtonPlayTween.GetComponent<UIPlayTween>().Play(true);
			ModeNum --;
			break;
		case 3:
			gameModeObjs[1].SetActive (true);
			gameModeObjs[2].SetActive (false);
			backButtonPlayTween.GetComponent<UIPlayTween>().tweenTarget = gameModeObjs[1];
			backButtonPlayTween.GetComponent<UIPlayTween>().Play(true);
			ModeNum --;
			break;
		case 4:
			gameModeObjs[2].SetActive (true);
			gameModeObjs[3].SetActive (false);
			backButtonPlayTween.GetComponent<UIPlayTween>().tweenTarget = gameModeObjs[2];
			backButtonPlayTween.GetComponent<UIPlayTween>().Play(true);
			ModeNum --;
			break;
		default:
			break;
		}

	}
}
