/*
 * Drives the level-confirmation panel. SetEnsureData fills its labels, remaining-attempt sprites
 * and reward slots from a LevelData, and keeps that data in the static levelData. The static
 * getters later turn levelData into waypoint arrays for the race. The buttons work from the same
 * state: OnClickBackButton returns to the screen chosen by levelType, SelectCar hands levelData to
 * the car-selection panel, and OnClickEnsure logs the attempt and spawns the loading UI for the
 * track's scene. SetEnsureData must run before the other click handlers, except the difficulty
 * toggle. Start must run before OnClickBackButton and OnClickEnsure, which use backButtonPlayTween
 * and allCarsInstance.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LevelEnsure : MonoBehaviour
{
	/// <summary>
	/// Set from LevelData.LevelType in SetEnsureData. The switches handle 0 (career chapters), 1
	/// and 2; any other value leaves the labels and back button untouched.
	/// </summary>
	private int levelType;
	public UIButton levelEnsureBackButton;
	/// <summary>
	/// Fetched from levelEnsureBackButton in Start. OnClickBackButton retargets it at whichever
	/// screen it reopens.
	/// </summary>
	private UIPlayTween backButtonPlayTween;
	/// <summary>
	/// Indexed by levelType in OnClickBackButton, so it needs at least three entries for types 0 to
	/// 2.
	/// </summary>
	public GameObject[] gameModeObj;
	/// <summary>
	/// Static so the race-side getters below can read the confirmed level without a reference to
	/// this panel. It stays null until SetEnsureData first runs.
	/// </summary>
	public static LevelData levelData;
	/// <summary>
	/// Set to the _mode passed to SetEnsureData; 0 selects the normal career texts and 1 the expert
	/// ones.
	/// </summary>
	public static int gameMode;
	/// <summary>
	/// Values match the literals gameMode is compared with: 0 for normal and 1 for expert.
	/// </summary>
	public const int EasyMode = 0;
	public const int NomalMode = 1;
	public static readonly string[] carNameString = new string[] {"HOTWHEELS", "BMWi8", "Vulcano", "Survolt", "Tuatara", "HanMaHX", "VIPERSRT_10", "Furai", "NOBLEM15", "LMP_F"};
	
	GameObject loadingObj;
	AsyncOperation async;
	
	private bool isLoading;
	private bool isLoadingUIOver;
	
	public GameObject selectCarObj;
	public UILabel trackNameLabel;
	public UILabel gameModeLabel;
	public UILabel levelDescriptLabel;
	public UILabel carName;
	public UISprite carIcon;
	
	public GameObject leaveNumObj;
	public UISprite[] leaveNum;
	public UIGrid rewardGrid;
	private GameObject rewardPrefab;
	
	private int difficultLevel;
	
	public UISprite difficultSprite;
	public static GameObject UIRootInstance;

	public static GameObject allCarsInstance;
	
	public GameObject sureButton;
	
	/// <summary>
	/// Only loadingUIInstance and the loadingUI coroutine set this; the tail of SetEnsureData reads
	/// it.
	/// </summary>
	private bool isBeginLoaingUI=false;
	public static UserCarData _userCarData;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		//設定賽道選擇的地圖攝影機&車輛實例
		allCarsInstance = MainScreenSelectCar.allCars;
		// Renames the shared car object taken from MainScreenSelectCar; OnClickEnsure later
		// activates this same instance.
		allCarsInstance.name = "GameInAllCars";

		backButtonPlayTween = levelEnsureBackButton.GetComponent<UIPlayTween>();
		
		// Starts true, so the flag is already set before any loading step runs.
		isLoadingUIOver = true;
	}
	

	//正常模式总共多少关
	public static int NormalTotalLevelNum(){
		int normalTotalLevelNum = CareerDataManager.careerModeDataList.Count;
		return normalTotalLevelNum;
	}
	//专家模式总共多少关
	public static int ExpertTotalLevelNum(){
		// Counts careerModeDataList, the same list NormalTotalLevelNum counts.
		int expertTotalLevelNum = CareerDataManager.careerModeDataList.Count;
		return expertTotalLevelNum;
	}
	//当前挑战的是哪个关卡
	public static int CurrentLevelNum(){
		// Six levels per chapter, with levelSmallNum added plus one. For chapter 2 and
		// levelSmallNum 3 this gives (2-1)*6+3+1 = 10.
		int currLevelNum = (levelData.LevelChapter - 1) * 6 + levelData.levelSmallNum + 1;
		return currLevelNum;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	
	/// <summary>
	/// Each call overwrites the static levelData and gameMode, so the getters and later clicks see
	/// the most recently shown level. Old reward slots are destroyed and rebuilt on every call.
	/// </summary>
	public void SetEnsureData(int _mode,LevelData _levelEnsureData){
		levelData = _levelEnsureData;
		levelType = _levelEnsureData.LevelType;
		trackSprite.spriteName = "car_xuangguanqueren_xiaotu"+levelData.trackId;
		trackName.text = levelData.getTrackData().trackName;
		gameMode = _mode;
		
		// Read here but not used later in this method; OnClickEnsure reads CarId again itself.
		int carId = PlayerPrefs.GetInt ("CarId",0);
		trackNameLabel.text = _levelEnsureData.getTrackData().trackName;
		
		switch(levelType){
			case 0:
			//是否是闯关模式首次进入 先保存第几章节
			PlayerPrefs.SetInt("LevelChapter",levelData.LevelChapter);
			if(gameMode == 0){
				switch(_levelEnsureData.GameMode){
					case 1:
						gameModeLabel.text = "排位赛";
						// For normal career levels the description is built from baseRule slots
						// chosen by GameMode: rank uses [1], time uses [3] and [0], chase uses
						// [2]. The default case sets only the mode label and keeps the previous
						// description.
						levelDescriptLabel.text =(string.Format(MyLocalization.getMessageByKey("PASSRANKCONDITION",Language.chinese),levelData.baseRule[1]));
						break;
					case 2:
						gameModeLabel.text = "时限赛";
						levelDescriptLabel.text=(string.Format(MyLocalization.getMessageByKey("PASSTIMECONDITION",Language.chinese),levelData.baseRule[3],levelData.baseRule[0]));
						break;
					case 3:
						gameModeLabel.text = "追击赛";
						levelDescriptLabel.text = (string.Format(MyLocalization.getMessageByKey("PASSKOCONDITION",Language.chinese),levelData.baseRule[2]));
						break;
					default:
						gameModeLabel.text = "追击赛";
						break;
				}
			}
			else if(gameMode == 1){
				switch(_levelEnsureData.expertGameMode){
					case 0:
						gameModeLabel.text = "专家模式-胜者为王";
						break;
					case 1:
						gameModeLabel.text = "专家模式-过载狂飙";
						break;
					case 2:
						gameModeLabel.text = "专家模式-幽灵暗战";
						break;
					default:
						break;
				}
				// Expert levels take their description text directly from PassCondition, whatever
				// expertGameMode is.
				levelDescriptLabel.text = levelData.PassCondition;
			}
			leaveNumObj.SetActive (false);
			break;
			case 1:
				leaveNumObj.SetActive (true);
				switch(_levelEnsureData.GameMode){
					case 1:
						gameModeLabel.text = "赏金赛";
					levelDescriptLabel.text = (string.Format(MyLocalization.getMessageByKey("PASSTIMECONDITION",Language.chinese),levelData.baseRule[3]));
						break;
					case 2:
						gameModeLabel.text = "幽灵赛";
					levelDescriptLabel.text = (string.Format(MyLocalization.getMessageByKey("PASSRANKCONDITION",Language.chinese),levelData.baseRule[1]));
						break;
					case 3:
						gameModeLabel.text = "警车追逐赛";
					levelDescriptLabel.text = (string.Format(MyLocalization.getMessageByKey("PASSTIMECONDITION",Language.chinese),levelData.baseRule[3]));
						break;
					default:
						gameModeLabel.text = "警车追逐赛";
						break;
				}
				// The first canUseNum sprites get the "0" image and the rest the "1" image. With
				// canUseNum 2 and five sprites, slots 0 and 1 show "0" and slots 2 to 4 show "1".
				// A canUseNum at or above the array length marks every slot.
				for (int i = 0; i < leaveNum.Length; i++) {
					if(i < _levelEnsureData.canUseNum){
						leaveNum[i].spriteName = "car_xuanguan3_cishu0";
					}
					else{
						leaveNum[i].spriteName = "car_xuanguan3_cishu1";
					}
				}
			break;
			case 2:
				leaveNumObj.SetActive (true);
				// Same attempt-count rule as type 1, using the invitation sprite set. Type 2 never
				// touches the mode or description labels.
				for (int i = 0; i < leaveNum.Length; i++) {
					if(i < _levelEnsureData.canUseNum){
						leaveNum[i].spriteName = "car_xuanguan_yaoqing_ci0";
					}
					else{
						leaveNum[i].spriteName = "car_xuanguan_yaoqing_ci1";
					}
				}
			break;
			
		}
		
		for (int i = 0; i < rewardGrid.transform.childCount; i++) {
			// Destroy is deferred to the end of the frame, so childCount does not shrink while
			// this loop walks the indexes.
			Destroy(rewardGrid.GetChild(i).gameObject);
		}

		// A repeated card ID is shown once: for IDs {3,5,3,7}, rewards for 3, 5 and 7 are shown.
		for (int i = 0; i < _levelEnsureData.TurnCardID.Length; i++) {
			bool repeated = false;
			// Checks every earlier index, so only the first occurrence of an ID gets a slot. The
			// cost grows with the square of the array length.
			for(int j=0;j<i;j++){
				if(_levelEnsureData.TurnCardID[i] == _levelEnsureData.TurnCardID[j]){
					repeated = true;
				}
			}
			if(repeated){
				continue;
			}
			rewardPrefab =  Instantiate( Resources.Load("Reward/RewardPrefab")) as GameObject;
			// Parents each slot to the grid and resets its local position and scale to zero and
			// one.
			rewardPrefab.transform.parent = rewardGrid.transform;
			rewardPrefab.transform.localPosition = Vector3.zero;
			rewardPrefab.transform.localScale = Vector3.one;
			rewardPrefab.GetComponent<RewardSlot>().SetRewardData(_levelEnsureData.TurnCardID[i]);
			rewardGrid.enabled = true;
		}

		// isLoadingUIOver is set only when loading has begun or a UI root instance already exists;
		// otherwise it keeps its earlier value.
		if(!isBeginLoaingUI && LevelEnsure.UIRootInstance == null){
		}
		else{
			isLoadingUIOver = true;
		}
		
	}
	
	/// <summary>
	/// Hides this panel and reopens the screen indexed by levelType. Career (0) also sets the
	/// manager's ModeNum to 1, and type 1 also shows that screen's first child. Other types leave
	/// the panel visible.
	/// </summary>
	public void OnClickBackButton(){
			switch(levelType){
					case 0:
					this.gameObject.SetActive(false);
					gameModeObj[0].SetActive(true);
				GameModeSelectManager.instance.ModeNum = 1;
					backButtonPlayTween.tweenTarget = gameModeObj[0];
					break;
					case 1:
					this.gameObject.SetActive(false);
					gameModeObj[1].SetActive(true);
					gameModeObj[1].transform.GetChild(0).gameObject.SetActive(true);
					backButtonPlayTween.tweenTarget = gameModeObj[1];
					break;
					case 2:
					this.gameObject.SetActive(false);
					gameModeObj[2].SetActive(true);
					backButtonPlayTween.tweenTarget = gameModeObj[2];
					break;
					default:
					break;

			}

	}
	
	/// <summary>
	/// Loadings the UI instance.
	/// </summary>
	private void loadingUIInstance(){
		isBeginLoaingUI = true;
		isLoadingUIOver = true;
	}
	
	/// <summary>
	/// Coroutine that marks loading as begun, waits two frames, sets isLoadingUIOver, then yields
	/// one more frame.
	/// </summary>
	IEnumerator loadingUI(){
		isBeginLoaingUI = true;
		yield return 0;
		
		yield return 0;
		isLoadingUIOver = true;
		yield return 0;
	}
	
	//进入游戏直接开始游戏
	public void OnClickEnsure(){
		// Logs an analytics event before any check runs, so a tap is logged even when the level
		// cannot start. Career events carry "chapter-levelSmallNum", and types 1 and 2 carry the
		// level id.
		switch(levelType){
			case 0:
			if(gameMode == 0)
			{ToolsUtil.userEvent("1","challenge_normal", levelData.LevelChapter.ToString()+"-"+levelData.levelSmallNum.ToString(),"0");}
			else if(gameMode == 1)
			{ToolsUtil.userEvent("1","challenge_expert", levelData.LevelChapter.ToString()+"-"+levelData.levelSmallNum.ToString(),"0");}
			break;
			case 1:
			ToolsUtil.userEvent("2","challenge_dailyinvitation_count", levelData.id.ToString(),"0");
			break;
			case 2:
			 ToolsUtil.userEvent("3","challenge_championships_count", levelData.id.ToString(),"0");
			break;
			default:
			break;
			
		}

		//需要记录是否点击了确定按钮，增加体验引导
		if(PlayerPrefs.GetInt("Guide",0) == 0){
			PlayerPrefs.SetInt("Guide",1);
		}

		// The button's collider acts as the gate: with it disabled the tap does nothing past the
		// logging and guide flag.
		if(sureButton.GetComponent<BoxCollider>().enabled){
			if(levelData.canUseNum > 0){
				#region custom
				loadingObj = Instantiate( Resources.Load("Loading/LoadingUIRoot")) as GameObject;
				// Track IDs 1 to 6 each map to a scene. Any other trackId still creates the
				// loading UI but never calls SetSceneName.
				switch(levelData.trackId){
						case 1:
							loadingObj.GetComponent<Loading>().SetSceneName("GameIn_Map1_LianYouChang");
							break;
						case 2:
							loadingObj.GetComponent<Loading>().SetSceneName("GameIn_Map2_HuangYuan");
							break;
						case 3:
							loadingObj.GetComponent<Loading>().SetSceneName("GameIn_Map3_KuangYeDuShi");
							break;
						case 4:
						loadingObj.GetComponent<Loading>().SetSceneName("GameIn_Map4_BaLi");
							break;
						case 5:
							loadingObj.GetComponent<Loading>().SetSceneName("GameIn_Map5_ZhongGuoFeng");
							break;
						case 6:
							loadingObj.GetComponent<Loading>().SetSceneName("GameIn_Map6_TaiHu");
							break;
						
				}

				int carId = PlayerPrefs.GetInt ("CarId",0);
				// The car for the race comes from the saved CarId, 0 when none was saved, and is
				// kept in the static _userCarData.
				LevelEnsure._userCarData = UserCarData.getUserCarDataById(carId.ToString());
				ToolsUtil.debugLog("@#$ LevelEnsure.cs OnClickEnsure() allCarsInstance=" + allCarsInstance
				                   + ",UIRootInstance=" + UIRootInstance);
				
				allCarsInstance.SetActive(true);
				ToolsUtil.debugLog("@#$ 0 LevelEnsure.cs OnClickEnsure()");
				ToolsUtil.debugLog("@#$ 1 LevelEnsure.cs OnClickEnsure()");
				
				DateTime dt = DateTime.Now;
				// Records when loading began. passtime measures only the debug log call between
				// these two timestamps.
				ToolsUtil.beginLoadingTime = dt;
				ToolsUtil.debugLog("@#$ LevelEnsure.cs OnClickEnsure()");
				TimeSpan passtime = DateTime.Now- dt;
				ToolsUtil.debugLog("@#$ LevelEnsure.cs OnClickEnsure() end passtime.TotalMilliseconds="+passtime.TotalMilliseconds);
				#endregion
			}
			else{
				// Shown when canUseNum is 0 or less; no loading UI is created in that case.
				ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHCANUSENUM",Language.chinese));
			}
		}
		
		
		
	}

	public void SelectCar(){
		this.gameObject.SetActive (false);
		selectCarObj.SetActive(true);
		// The car choice is one deeper than the confirm: a confirm at depth 2 (the career and daily
		// invite slots) gives select-car slot 2 and ModeNum 3; one at depth 3 gives slot 3 and ModeNum 4.
		if(GameModeSelectManager.instance.ModeNum == 2){
			GameModeSelectManager.instance.ModeNum = 3;
			GameModeSelectManager.instance.gameModeObjs[2] = selectCarObj;
		}
		else{
			GameModeSelectManager.instance.ModeNum = 4;
			GameModeSelectManager.instance.gameModeObjs[3] = selectCarObj;
		}
		// The selection panel receives the confirmed level and this panel.
		selectCarObj.GetComponent<GameModeSelectCar>().SetData(levelData,this);
	}
	
	public void OnClickDifficultButton(){
		// Cycles through 0 to 3: from 3 the step to 4 wraps back to 0, and the sprite name takes
		// the new value as its suffix.
		difficultLevel ++;
		if(difficultLevel == 4)
		{
			difficultLevel = 0;
		}
		difficultSprite.spriteName = "car_xuanguan_queren_nandu" + difficultLevel;
	}

	#region 获取检查点数据
	/// <summary>
	/// Gets the check points.
	/// </summary>
	/// <returns>The check points.</returns>
	public static WayPointID[] getCheckPoints(){
		// Each track checkpoint index becomes WayPointID(0,0,index). Without level data callers
		// get an empty array, never null.
		if(levelData!=null)
		{
			int[] tempIndexes = levelData.getTrackData().checkPointIndexArray;
			WayPointID[] returnWayPointids = new WayPointID[tempIndexes.Length];
			for(int i=0;i<tempIndexes.Length;i++)
			{
				returnWayPointids[i] = new WayPointID(0,0,tempIndexes[i]);
			}
			return returnWayPointids;
		}
		return new WayPointID[0];
	}
	
	/// <summary>
	/// Returns the track's per-checkpoint time bonus array, or an empty array when no level is set.
	/// </summary>
	public static float[] getCheckPointsAddTime()
	{
		if(levelData!=null)
		{
			return levelData.getTrackData().checkPointAddTime;
		}
		return new float[0];
	}

	/// <summary>
	/// Gets the begin way point I.
	/// </summary>
	/// <returns>The begin way point I.</returns>
	public static WayPointID getBeginWayPointID(){
		if(levelData!=null)
		{
			// Falls back to waypoint index 0 when no level is set.
			return new WayPointID(0,0,levelData.getTrackData().beginPointIndex);
		}
		return new WayPointID(0,0,0);
	}
    #endregion

    #region 获取跳台数据
    /// <summary>
    /// Gets the spring board way point i ds.
    /// </summary>
    /// <returns>The spring board way point i ds.</returns>
    public static WayPointID[] getSpringBoardWayPointIDs(){
		// Builds springboard waypoints the same way as the checkpoints, with an empty array as the
		// fallback.
		if(levelData!=null)
		{
			int[] tempIndexes = levelData.getTrackData().springboardIndexArray;
			WayPointID[] returnWayPointids = new WayPointID[tempIndexes.Length];
			for(int i=0;i<tempIndexes.Length;i++)
			{
				returnWayPointids[i] = new WayPointID(0,0,tempIndexes[i]);
			}
			return returnWayPointids;
		}
		return new WayPointID[0];
	}
    #endregion

    #region 获取加腰数据
    /// <summary>
    /// Gets the accelerting way point I ds.
    /// </summary>
    /// <returns>The accelerting way point I ds.</returns>
    public static WayPointID[] getAccelertingWayPointIDs(){
		// Without level data this getter returns null rather than an empty array, so callers must
		// check for null.
		if(levelData!=null)
		{
			int[] tempindexArray = levelData.getTrackData().acceleratingZoneIndexArray;
			WayPointID[] returnWayPointIDs = new WayPointID[tempindexArray.Length];
			for(int i=0;i<tempindexArray.Length;i++)
			{
				returnWayPointIDs[i] = new WayPointID(0,0,tempindexArray[i]);
			}
			return returnWayPointIDs;
		}
		return null;
	}
	#endregion

	#region 获取道具数据
	/// <summary>
	/// Gets the coin data.
	/// </summary>
	/// <param name="pWayPts">P way Pts.</param>
	/// <param name="pStyle">P style.</param>
	public static bool GetCoinData(out WayPointID[] pWayPts, out int[] pStyle)
	{
		// On success both out arrays come from the track's coin data and the method returns true.
		// Without level data both are null and it returns false.
		if(levelData!=null)
		{
			int[] tempindexArray = levelData.getTrackData().coinIndexArray;
			pWayPts = new WayPointID[tempindexArray.Length];
			for(int i=0;i<tempindexArray.Length;i++)
			{
				pWayPts[i] = new WayPointID(0,0,tempindexArray[i]);
			}
			pStyle = levelData.getTrackData().coinStyle;
			return true;
		}
		pWayPts = null;
		pStyle = null;
		return false;
	}

	/// <summary>
	/// Ges the bigt coin data.
	/// </summary>
	/// <returns><c>true</c>, if bigt coin data was get, <c>false</c> otherwise.</returns>
	/// <param name="pWayPts">P way Pts.</param>
	/// <param name="pStyle">P style.</param>
	public static bool GeBigtCoinData(out WayPointID[] pWayPts, out int[] pStyle)
	{
		// Same contract as GetCoinData, built from the big-coin index and style arrays.
		if(levelData!=null)
		{
			int[] tempindexArray = levelData.getTrackData().bigCoinIndexArray;
			pWayPts = new WayPointID[tempindexArray.Length];
			for(int i=0;i<tempindexArray.Length;i++)
			{
				pWayPts[i] = new WayPointID(0,0,tempindexArray[i]);
			}
			pStyle = levelData.getTrackData().bigCoinStyle;
			return true;
		}
		pWayPts = null;
		pStyle = null;
		return false;
	}

	/// <summary>
	/// Gets the nitro data.
	/// </summary>
	/// <returns><c>true</c>, if nitro data was gotten, <c>false</c> otherwise.</returns>
	/// <param name="pWayPts">P way Pts.</param>
	/// <param name="pStyle">P style.</param>
	public static bool GetNitroData(out WayPointID[] pWayPts, out int[] pStyle){
		// Same contract as GetCoinData, built from the nitro index and style arrays.
		if(levelData != null) {
			int[] tempIndexArray = levelData.getTrackData().nitroIndexArray;
			pWayPts = new WayPointID[tempIndexArray.Length];
			for(int i=0;i<tempIndexArray.Length;i++)
			{
				pWayPts[i] = new WayPointID(0,0,tempIndexArray[i]);
			}
			pStyle = levelData.getTrackData().nitroStyle;
			return true;
		}
		pWayPts = null;
		pStyle = null;
		return false;
	}

	/// <summary>
	/// Gets the ghost props data.
	/// </summary>
	/// <returns><c>true</c>, if ghost props data was gotten, <c>false</c> otherwise.</returns>
	/// <param name="pWayPts">P way Pts.</param>
	/// <param name="pStyle">P style.</param>
	public static bool GetGhostPropsData(out WayPointID[] pWayPts, out int[] pStyle){
		// Fills its outputs from nitroIndexArray and nitroStyle, under the same true/false and
		// null contract.
		if(levelData != null) {
			int[] tempIndexArray = levelData.getTrackData().nitroIndexArray;
			pWayPts = new WayPointID[tempIndexArray.Length];
			for(int i=0;i<tempIndexArray.Length;i++)
			{
				pWayPts[i] = new WayPointID(0,0,tempIndexArray[i]);
			}
			pStyle = levelData.getTrackData().nitroStyle;
			return true;
		}
		pWayPts = null;
		pStyle = null;
		return false;
	}
	#endregion
	
	/// <summary>
	/// Filled in SetEnsureData with the track thumbnail and name.
	/// </summary>
	public UISprite trackSprite;
	public UILabel trackName;
	
}
