/*
 * Runs the end-of-race result screen. SetGameWinAndFail is the entry point: it resets the panels,
 * updates mission progress, judges win or loss by level type and mode, and calls
 * SetWinGameOverReward or SetLose. The win path finds the VIP tier, grants experience, coins and
 * diamonds, unlocks the next career stage and saves the user. It then starts a counter animation
 * that Update steps through isStrack, isPerformance, isAdd and isTotal in turn, each lasting two
 * seconds. OnClickContinueButton then opens the card reward panel or the failure panel.
 * AgainOneTime and BackToMainScreen leave through a loading UI.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 游戏结果界面管理脚本
/// </summary>
public class WinGameOverUI : MonoBehaviour {
    //背景星星精灵
    public UISprite[] starSprites;
    //胜利场景的顶部背景精灵
    public GameObject winTopSprite;
    //失败场景顶部背景精灵
    public GameObject failureTopSprite;
    //选择卡牌UI
    public GameObject selectCardObj;
	public AudioClip winMusic;
	public AudioClip failMusic;
	public AudioClip numRollMusic;
    //游戏胜利蓝色标识
    public UISprite winSprite;
    //游戏失败红色标识
    public UISprite loseSprite;
    //获得的金币上升精灵
    public UISprite[] strackReward;
	/// <summary>
	/// Target of the first counter: the level's coin reward scaled by the VIP rewardAdd and
	/// floored.
	/// </summary>
	private int strackRewardNum;
    //表现奖励上升精灵
    public UISprite[] performanceReward;
	/// <summary>
	/// Target of the second counter: the coins collected during the race, read from GameInUI.
	/// </summary>
	private int performanceRewardNum;
    //加速奖励上升精灵
    public UISprite[] addReward;
	/// <summary>
	/// Target of the third counter. Every win branch sets it to 0.
	/// </summary>
	private int addRewardNum;
    //总奖励上升精灵
    public UISprite[] totalReward;
	/// <summary>
	/// Digit sprites for the player level. GetPlayerLevel uses indices 0 to 2, so three entries are
	/// needed.
	/// </summary>
	public UISprite[] playerLevelSprite;
	//玩家等级图标精灵
	public UISprite levelBgSprite;
	//经验条精灵
	public UISprite expSprite;
	//新增加的经验显示
	public UILabel addExp;

    /// <summary>
    /// Time.time when the current counter stage began. Each stage resets it when it hands over to
    /// the next.
    /// </summary>
    private float time;
    /// <summary>
    /// The floored sum of the scaled coin reward and the race coins. This is also the amount added
    /// to the user's gold.
    /// </summary>
    private int totalNum;
	List<LevelData> careerLevelDataList = new List<LevelData>();
    List<LevelData> careerExpertDataList = new List<LevelData>();
    /// <summary>
    /// User record shared by the win path: it is loaded there, gold, diamonds and experience are
    /// changed, and then it is saved.
    /// </summary>
    UserHelper userHelper = new UserHelper();
    /// <summary>
    /// Remains the freshly built VipData until a win finds the user's tier. OnClickContinueButton
    /// passes it to the card reward.
    /// </summary>
    VipData vipData = new VipData();
    LevelData _levelData;
	/// <summary>
	/// Decides which panel OnClickContinueButton opens. SetLose clears it even when a win was
	/// reported but failed the level rule.
	/// </summary>
	bool iswin;

	void Start () {
	}

    //初始化UI
	public void initGameOverUI () {
		// All three panels start hidden. SetGameWinAndFail shows winTopSprite right after calling
		// this.
		winTopSprite.SetActive (false);
		failureTopSprite.SetActive (false);
		selectCardObj.SetActive (false);
	}
    
	// Update is called once per frame
	void Update () {
		// Each stage lerps from 0 to its target using t = elapsed * 0.5, which Mathf.Lerp clamps
		// to 1, so it finishes in two seconds. The digits are shown as sprites. Example: with
		// target 150, after one second the value is 75, so the sprites read 7 and 5 and the third
		// is hidden.
		if (isStrack) {
			int tempNum = (int)Mathf.Lerp (0, strackRewardNum, (Time.time - time) * 0.5f);
			char[] tempStr = tempNum.ToString().ToCharArray();
			// Sprites past the number's length are hidden. Any digits beyond the array's length
			// are not shown.
			for(int i = 0; i < strackReward.Length; i++)
			{
				if(i < tempStr.Length)
				{
					strackReward[i].gameObject.SetActive(true);
					strackReward[i].spriteName = "car_jiesuan_shu" + tempStr[i];
				}
                else
                {
					strackReward[i].gameObject.SetActive(false);
                }
			}
			// Reaching the target starts the performance stage and restarts the clock. A target of
			// 0 passes through on the first frame.
			if(tempNum >= strackRewardNum)
			{
				isPerformance = true;
				isStrack = false;
				time = Time.time;
			}
		}
		if (isPerformance) {
			int tempNum = (int)Mathf.Lerp(0, performanceRewardNum, (Time.time - time) * 0.5f); 
			// The {0:00} format pads to at least two digits, so 5 shows as 0 and 5. The coin
			// counter above is not padded.
			char[] tempStr = String.Format("{0:00}",tempNum).ToCharArray();
			for(int i = 0; i < performanceReward.Length; i++)
			{
				if(i < tempStr.Length)
				{
					performanceReward[i].gameObject.SetActive(true);
					performanceReward[i].spriteName = "car_jiesuan_shu" + tempStr[i];
				}
				else
				{
					performanceReward[i].gameObject.SetActive(false);
				}
			}
			if(tempNum >= performanceRewardNum)
			{
				isAdd = true;
				isPerformance = false;
				time = Time.time;
			}
		}
		if(isAdd)
        {
			int tempNum = (int)Mathf.Lerp(0, addRewardNum, (Time.time - time) * 0.5f); 
			char[] tempStr = String.Format("{0:00}",tempNum).ToCharArray();
			for(int i = 0; i < addReward.Length; i++)
			{
				if(i < tempStr.Length)
				{
					addReward[i].gameObject.SetActive(true);
					addReward[i].spriteName = "car_jiesuan_shu" + tempStr[i];
				}
				else
				{
					addReward[i].gameObject.SetActive(false);
				}
			}
			if(tempNum >= addRewardNum)
			{
				isTotal = true;
				isAdd = false;
				time = Time.time;
			}
        }
        // The total stage has no end check. It redraws the final value every frame until
        // SetWinGameOverReward clears isTotal.
        if (isTotal)
        {
			int tempNum = (int)Mathf.Lerp(0, totalNum, (Time.time - time) * 0.5f); 
			char[] tempStr = String.Format("{0:00}",tempNum).ToCharArray();
			for(int i = 0; i < totalReward.Length; i++)
			{
				if(i < tempStr.Length)
				{
					totalReward[i].gameObject.SetActive(true);
					totalReward[i].spriteName = "car_jiesuan_shu" + tempStr[i];
				}
				else
				{
					totalReward[i].gameObject.SetActive(false);
				}
			}
        }
	}
	/// <summary>
	/// Volume used for clips: 1 when the saved Music setting is 0, otherwise 0.
	/// </summary>
	float volume;
	bool isStrack;
	bool isPerformance;
	bool isAdd;
    bool isTotal;

    /// <summary>
    /// 比赛结束后，根据是否胜利传输参数给GameOverUI脚本
    /// </summary>
    /// <param name="_isWin">If set to <c>true</c> _is win.</param>
    /// <param name="gameEndData">Game end data.</param>
    /// <param name="achievementInfo">Achievement info.</param>
    public void SetGameWinAndFail(bool _isWin, GameEndData gameEndData, AchievementInfo achievementInfo)
    {
        initGameOverUI();
		float musicStart = PlayerPrefs.GetInt("Music", 0);
		iswin = _isWin;
		if (musicStart == 0) {
			volume = 1;
        } else {
			volume = 0;
		}
		_levelData = LevelEnsure.levelData;
		careerLevelDataList = CareerDataManager.careerModeDataList;
		careerExpertDataList = CareerDataManager.careerExpertDataList;
		winTopSprite.SetActive (true);
        // The two arrays pair by index. For example, attribute 14 gets the drift distance divided
        // by 1000 and truncated. This runs before the win check, so a loss counts too.
        int[] _missionAttribute = new int[6] { 7, 14, 4, 2, 5, 16 };
        int[] _finishNumber = new int[6] { 1, (int)(GameInUI.instance.totalDriftDistance/ 1000), (int)(GameInUI.instance.totalDriftDistance/ 1000), (int)(achievementInfo.m_fFlyTimeTotal) , (int)(achievementInfo.m_nNpcDestroyedCnt ), _levelData.addIntegaral};
        MissionHelper.UpdateMissionDataByMissionAttribute(_missionAttribute, _finishNumber);
        // A race reported as lost always goes to SetLose. A reported win is still checked against
        // the level's rule, and a LevelType or mode with no case calls neither method.
        if (_isWin) {
			//胜利结算
			switch(_levelData.LevelType)
            {
            case 0:
				// gameMode 0 is judged by GameMode and gameMode 1 by expertGameMode. Any other
				// gameMode calls neither method.
				if(LevelEnsure.gameMode == 0)
                {
					switch(_levelData.GameMode)
                    {
						//玩家名次 为 goalCarRank
                    case 1:
							// baseRule[1] is the worst rank that still wins. With baseRule[1] = 3,
							// rank 3 wins and rank 4 loses.
							if (gameEndData.carRank <= _levelData.baseRule[1]) {
                            SetWinGameOverReward();
                            }
                            else
                            {
                                SetLose();
                            }
                            break;
					//生存模式，以时间为指标
                    case 2:
                            // A win needs time left above zero, so exactly 0 is a loss.
                            if (gameEndData.timeRest > 0)
							{
                            SetWinGameOverReward();
                            }
                             else
                            {
                                SetLose();
                            }
                            break;
					 //淘汰模式，以时间作为指标
                    case 3:
                        if (gameEndData.koTimeRest > 0)
                        {
                            SetWinGameOverReward();
                        }
                        else
                        {
                            SetLose();
                        }
                        break;
                    default:
                        break;
                    }
                }
                else if (LevelEnsure.gameMode == 1)
                {
                 switch (_levelData.expertGameMode)
                    {
                        case 0:
                            // Only fHP above zero counts as a win.
                            if (gameEndData.fHP > 0) {
                                SetWinGameOverReward();
                            }
                            else
                            {
                                SetLose();
                            }
                            break;
                         case 1:
                            if (gameEndData.carRank <= _levelData.baseRule[1]) {
                            SetWinGameOverReward();
                            }
                            else
                            {
                                SetLose();
                            }
                            break;
                        case 2:
                            if (gameEndData.carRank <= _levelData.baseRule[1]) {
                            SetWinGameOverReward();
                            }
                            else
                            {
                                SetLose();
                            }
                            break;
                        default:
                            break;
                    }
                }
                        break;
                    //道具副本
            case 1:
				// Modes 1 and 3 use the remaining-time rule and mode 2 uses the rank rule.
				switch(_levelData.GameMode)
                {
                    case 1:
						if (gameEndData.timeRest > 0) {
                        SetWinGameOverReward();
                        }
                        else
                        {
                            SetLose();
                        }
                        break;
                    case 2:
						if (gameEndData.carRank <= _levelData.baseRule[1]) {
                        SetWinGameOverReward();
                        }
                        else
                        {
                            SetLose();
                        }
                        break;
                    case 3:
                        if (gameEndData.timeRest > 0) {
                            SetWinGameOverReward();
                        }
                        else
                        {
                            SetLose();
                        }
                        break;
                    default:
                        break;
                }
                        break;
            //锦标赛，以名次为指标，胜负已由比赛判定
            case 2:
                        SetWinGameOverReward();
                        break;
            default:
                        break;
                }
            }
            else
            {
                SetLose();
            }
        }
        
        /// <summary>
        /// 设置游戏胜利时的奖励动画显示
        /// </summary>
        private void SetWinGameOverReward()
        {
            // Each of the three later counters is reset to a single 0 digit, so old values do not
            // show before Update reaches them. addReward is indexed up to performanceReward's
            // length, so it needs at least as many entries.
            for (int i = 0; i < performanceReward.Length; i++)
            {
                if (i <= 0)
                {
				performanceReward[i].gameObject.SetActive(true);
				addReward[i].gameObject.SetActive(true);
				performanceReward[i].spriteName = "car_jiesuan_shu0";
				addReward[i].spriteName = "car_jiesuan_shu0";
                }
                else
                {
					performanceReward[i].gameObject.SetActive(false);
					addReward[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < totalReward.Length; i++)
            {
                if(i <= 0)
                {
					totalReward[i].gameObject.SetActive(true);
					totalReward[i].spriteName = "car_jiesuan_shu0";
                }
                else
                {
					totalReward[i].gameObject.SetActive (false);
                }
            }
            // Stops a total counter still running from an earlier result. The stage chain restarts
            // at isStrack further down.
            isTotal = false;
			winSprite.gameObject.SetActive (true);
			loseSprite.gameObject.SetActive (false);
			AudioSource.PlayClipAtPoint(winMusic, transform.position, volume);
			AudioSource.PlayClipAtPoint(numRollMusic, transform.position, volume);
            List<VipData> tempVipData = new List<VipData>();
            tempVipData = VipData.getAllVipDataList();
            userHelper.initUserMessage();
            // Takes the VIP row whose vipLevel equals the user's. If several match, the last one
            // is used; if none match, vipData keeps its earlier value.
            for (int i = 0; i < tempVipData.Count; i++)
            {
                if(userHelper.vipLevel == tempVipData[i].vipLevel)
                {
                    vipData = tempVipData[i];
                }
            }
			// Experience is AddPlayerExp times (1 + expAdd); for example, 100 with expAdd 0.2
			// gives 120. The label shows the raw value, while the stored experience is floored.
			float tempFloat =_levelData.AddPlayerExp * (1 + vipData.expAdd);
			addExp.text = tempFloat.ToString (); 
			userHelper.currentExp = userHelper.currentExp + Mathf.FloorToInt (tempFloat);
        MissionHelper.UpdateMissionDataByMissionAttribute (new int[2] {
				8,
				1
			}, new int[2] {
				1,
				1
			});
            switch (_levelData.LevelType)
            {
                case 0:
				if(LevelEnsure.gameMode == 0)
                {
					ToolsUtil.userEvent("1","challenge_normal_state",_levelData.LevelChapter.ToString() + "-" + _levelData.levelSmallNum.ToString(), "0");
					// Unlocking happens only if a next stage exists and is still in state 0. This
					// stage then becomes 1 and the next becomes 2. If the next stage has already
					// moved past 0, no state changes.
					if(_levelData.id + 1 < careerLevelDataList.Count && careerLevelDataList[_levelData.id + 1].LevelState == 0)
                    {
						careerLevelDataList[_levelData.id].LevelState = 1;
						careerLevelDataList[_levelData.id + 1].LevelState = 2;
						// A win inside a chapter opens that chapter's first expert level (six
						// per chapter). Example: id+1 = 7 opens expert entry 6 (chapter 2).
						if((_levelData.id + 1) % 6 != 0){
							careerExpertDataList[(_levelData.id + 1) / 6 * 6].ExpertLevelState = 2;
                            careerExpertDataList[(_levelData.id + 1) / 6 * 6].updateDataMessage();
						}
						careerLevelDataList[_levelData.id].updateDataMessage();
                        careerLevelDataList[_levelData.id + 1].updateDataMessage();
                    }
					else if (_levelData.id + 1 == careerLevelDataList.Count)
					{
						// The last career stage has no next stage; a win still finishes it.
						_levelData.LevelState = 1;
					}
					// PassLevelNum of 0 or less marks a first clear. The first-clear coins and
					// diamonds are paid, and PassLevelNum is raised so later wins take the repeat
					// branch.
					if (_levelData.PassLevelNum <= 0)
					{
                        // A fraction left by the VIP multiplier is floored, as in the total.
                        strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.FirstCoinRewardNum * (1 + vipData.rewardAdd));
                        performanceRewardNum = GameInUI.instance.coinNum;
                        addRewardNum = 0;
						// Example: FirstCoinRewardNum 100, rewardAdd 0.5 and 20 race coins give
						// strack 150 and total 170, and gold rises by 170.
						totalNum = Mathf.FloorToInt(LevelEnsure.levelData.FirstCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
                        isStrack = true;
                        time = Time.time;
                        int _coinNum = userHelper.goldNumber;
						userHelper.goldNumber = _coinNum + totalNum;
						userHelper.diamondsNumber +=  LevelEnsure.levelData.FirstDiamonRewardNum;
						_levelData.PassLevelNum += 1;
                    }
                    else
                    {
						strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd));
                        performanceRewardNum = GameInUI.instance.coinNum;
                        addRewardNum = 0;
						totalNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
                        isStrack = true;
                        time = Time.time;
                        int _coinNum = userHelper.goldNumber;
						userHelper.goldNumber = _coinNum + totalNum;
						userHelper.diamondsNumber +=  LevelEnsure.levelData.RepeatDiamonRewardNum;
                    }
                }
				else if(LevelEnsure.gameMode == 1)
				{
					ToolsUtil.userEvent("1","challenge_expert_state",_levelData.LevelChapter.ToString() + "-" + _levelData.levelSmallNum.ToString(), "0");
					// Expert unlocking stays within the same chapter; the expert list holds six
					// levels per chapter.
					int expertIndex = (_levelData.LevelChapter - 1) * 6 + _levelData.levelSmallNum;
					// The two entries change state only while the next one is still 0, so clearing
					// an expert level again leaves the unlocks as they are.
					if(expertIndex + 1 < careerExpertDataList.Count && _levelData.LevelChapter == careerExpertDataList[expertIndex + 1].LevelChapter && careerExpertDataList[expertIndex + 1].ExpertLevelState == 0)
					{
						careerExpertDataList[expertIndex].ExpertLevelState = 1;
						careerExpertDataList[expertIndex].updateDataMessage();
						careerExpertDataList[expertIndex + 1].ExpertLevelState = 2;
						careerExpertDataList[expertIndex + 1].updateDataMessage();
					}

					if (_levelData.PassLevelNum <= 0) {
                        strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.FirstCoinRewardNum * (1 + vipData.rewardAdd));
						performanceRewardNum = GameInUI.instance.coinNum;
						addRewardNum = 0;
						totalNum = Mathf.FloorToInt (LevelEnsure.levelData.FirstCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
						isStrack = true;
						time = Time.time;
						int _coinNum = userHelper.goldNumber;
						userHelper.goldNumber = _coinNum + totalNum;
						userHelper.diamondsNumber += LevelEnsure.levelData.FirstDiamonRewardNum;
						_levelData.PassLevelNum += 1;
					} else {
						strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd));
						performanceRewardNum = GameInUI.instance.coinNum;
						addRewardNum = 0;
						totalNum = Mathf.FloorToInt (LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
						isStrack = true;
						time = Time.time;
						int _coinNum = userHelper.goldNumber;
						userHelper.goldNumber = _coinNum + totalNum;
						userHelper.diamondsNumber += LevelEnsure.levelData.RepeatDiamonRewardNum;
					}
				}
                    break;
                case 1:
                    Debug.Log("userHelper.goldNumber =="+userHelper.goldNumber);
				ToolsUtil.userEvent("2","challenge_dailyinvitation_state",_levelData.id.ToString(), "0");
                // A daily entry is used up on a win, just as SetLose does on a loss. The count
                // never goes below zero.
                if (_levelData.canUseNum > 0)
                {
                    _levelData.canUseNum--;
                }
                if (_levelData.PassLevelNum <= 0)
                {
                    strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.FirstCoinRewardNum * (1 + vipData.rewardAdd));
                    performanceRewardNum = GameInUI.instance.coinNum;
                    addRewardNum = 0;
					totalNum = Mathf.FloorToInt(LevelEnsure.levelData.FirstCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
                    isStrack = true;
                    time = Time.time;
                    int _coinNum = userHelper.goldNumber;
					userHelper.goldNumber = _coinNum + totalNum;
					userHelper.diamondsNumber +=  LevelEnsure.levelData.FirstDiamonRewardNum;
					_levelData.PassLevelNum += 1;
                }
                else
                {
					strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd));
                    performanceRewardNum = GameInUI.instance.coinNum;
                    addRewardNum = 0;
					totalNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
                    isStrack = true;
                    time = Time.time;
                    int _coinNum = userHelper.goldNumber;
					userHelper.goldNumber = _coinNum + totalNum;
					userHelper.diamondsNumber +=  LevelEnsure.levelData.RepeatDiamonRewardNum;
                }
                    break;
                case 2:
				ToolsUtil.userEvent("3","challenge_championships_state",_levelData.id.ToString(), "0");
                    _levelData.canUseNum--;
					_levelData.currentWinPoint += _levelData.addWinPoint;
					userHelper.integral += _levelData.addIntegaral;
                    // Win points carry over on promotion. Needing 100, holding 90 and adding 30
                    // gives 120, so the dan rises by one and 20 points remain. At most one
                    // promotion happens per win.
                    if (_levelData.currentWinPoint >= _levelData.riseDanNeedPoint)
                    {
                        _levelData.currentChampionDan++;
                        _levelData.currentWinPoint -= _levelData.riseDanNeedPoint;
                    }

				// Championship wins always pay the repeat coin and diamond amounts.
				strackRewardNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd));
                performanceRewardNum = GameInUI.instance.coinNum;
                addRewardNum = 0;
				totalNum = Mathf.FloorToInt(LevelEnsure.levelData.RepeatCoinRewardNum * (1 + vipData.rewardAdd) + GameInUI.instance.coinNum);
                isStrack = true;
                time = Time.time;
                userHelper.goldNumber += totalNum;
				userHelper.diamondsNumber +=  LevelEnsure.levelData.RepeatDiamonRewardNum;
                    break;
                default:
                    break;
            }
			// The level record and the user record are saved after every branch. GetPlayerLevel
			// then reads the user again to refresh the level display.
			_levelData.updateDataMessage();
			userHelper.saveUserMessage (false);
            GetPlayerLevel();
          UserHelper user = new UserHelper();
            userHelper.initUserMessage();
        }
        /// <summary>
        /// 设置游戏失败时相关奖励变动
        /// </summary>
        private void SetLose()
        {
            // Clearing iswin makes OnClickContinueButton show the failure panel, even for a
            // reported win that failed its level rule.
            iswin = false;
            switch (_levelData.LevelType)
            {
                case 0:
			ToolsUtil.userEvent("1","challenge_normal_state",_levelData.LevelChapter.ToString() + "-" + _levelData.levelSmallNum.ToString(), "1");
                    break;
                case 1:
				ToolsUtil.userEvent("2","challenge_dailyinvitation_state",_levelData.id.ToString(), "1");
                if (_levelData.canUseNum > 0)
                {
                        _levelData.canUseNum--;
                }
                    // Only daily levels save their level record on a loss, so the spent entry is
                    // kept.
                    _levelData.updateDataMessage();
                    break;
                case 2:
				ToolsUtil.userEvent("3","challenge_championships_state",_levelData.id.ToString(), "1");
                    break;
                default:
                    break;
            }
        //显示游戏结算信息
		AudioSource.PlayClipAtPoint(failMusic, transform.position, volume);
		winSprite.gameObject.SetActive (false);
		loseSprite.gameObject.SetActive (true);
        GetPlayerLevel();
        }
    /// <summary>
    /// 获取并设置玩家等级显示
    /// </summary>
    void GetPlayerLevel () {
        // Uses a new UserHelper, so the display reflects the stored record, including experience
        // saved by the win path.
        UserHelper userHelper = new UserHelper();
        userHelper.initUserMessage();
		// The fill is current experience over the requirement of the next level; for example, 300
		// of 1200 gives 0.25. The float casts prevent integer division.
		expSprite.fillAmount = (float)userHelper.currentExp / (float)CarTeamGradeData.getCarTeamGradeDataByLevelNumber (userHelper.playerLevel + 1).needGrade;
		int levelNum = userHelper.playerLevel;
		// Levels 100 to 199 use three sprites 35 apart. Other levels of 10 or more use two sprites
		// at -17.5 and 17.5, and levels below 10 use one centred sprite. Example: 57 shows 5 and
		// 7.
		if (levelNum / 100 == 1) {
			playerLevelSprite[0].gameObject.SetActive(true);
			playerLevelSprite[0].transform.localPosition = new Vector3(-35,0,0);
			playerLevelSprite[0].spriteName = "car_xuanche_tanchuang_dengji_jinshu" + levelNum/100;
			playerLevelSprite[1].gameObject.SetActive(true);
			playerLevelSprite[1].transform.localPosition = new Vector3(0,0,0);
			playerLevelSprite[1].spriteName = "car_xuanche_tanchuang_dengji_jinshu" + levelNum%100/10;
			playerLevelSprite[2].gameObject.SetActive(true);
			playerLevelSprite[2].transform.localPosition = new Vector3(35,0,0);
			playerLevelSprite[2].spriteName = "car_xuanche_tanchuang_dengji_jinshu" + levelNum%100%10;
		}else if(levelNum / 10 >= 1)
        {
			playerLevelSprite[0].gameObject.SetActive(true);
			playerLevelSprite[0].transform.localPosition = new Vector3(-17.5f,0,0);
			playerLevelSprite[0].spriteName = "car_xuanche_tanchuang_dengji_jinshu" + levelNum/10;
            playerLevelSprite[1].gameObject.SetActive(true);
			playerLevelSprite[1].transform.localPosition = new Vector3(17.5f,0,0);
            playerLevelSprite[1].spriteName = "car_xuanche_tanchuang_dengji_jinshu" + levelNum%10;
            playerLevelSprite[2].gameObject.SetActive(false);
        }
        else
        {
			playerLevelSprite[0].gameObject.SetActive(true);
			playerLevelSprite[0].transform.localPosition = new Vector3(0,0,0);
			playerLevelSprite[0].spriteName = "car_xuanche_tanchuang_dengji_jinshu" + levelNum;
			playerLevelSprite[1].gameObject.SetActive(false);
			playerLevelSprite[2].gameObject.SetActive(false);
        }
    }
    //确认继续按钮回调
    public void OnClickContinueButton()
    {
        // A win opens the card reward panel with the VIP tier chosen by the win path. A loss swaps
        // to the failure panel.
        if(iswin )
        {
            winTopSprite.SetActive(false);
            selectCardObj.SetActive(true);
			selectCardObj.GetComponent<WinGameOverReward>().SetRewardData(vipData, LevelEnsure.levelData);
        }
        else
        {
            winTopSprite.SetActive(false);
            failureTopSprite.SetActive(true);
        }
    }

    GameObject loadingObj;
    //再来一次按钮回调
    public void AgainOneTime()
    {
		// A replay needs at least one entry left. Otherwise a toast is shown and nothing loads.
		if (LevelEnsure.levelData.canUseNum <= 0) {
			ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHCANUSENUM",Language.chinese));
			return;
		}
		this.gameObject.SetActive(false);
        loadingObj = (GameObject)Instantiate(Resources.Load("Loading/LoadingUIRoot"));
        // trackId 1 to 6 picks the race scene. Any other id leaves the loading UI without a call
        // to SetSceneName.
        switch (LevelEnsure.levelData.trackId)
        {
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
            default:
                break;
        }
    }
    /// <summary>
    /// 回到主界面按钮回调
    /// </summary>
    public void BackToMainScreen()
    {
        ToolsUtil.userEvent("8","gameover_strengthen_count",_levelData.id.ToString(), "0");
        loadingObj = (GameObject)Instantiate(Resources.Load("Loading/LoadingUIRoot"));
        loadingObj.GetComponent<Loading>().SetSceneName("MainScreen");
       // SceneOrder is stored as 1 here, while the ensure button of WinGameOverReward stores 0.
       PlayerPrefs.SetInt("SceneOrder", 1);
    }
}
