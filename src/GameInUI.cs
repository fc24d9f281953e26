/*
 * Drives the in-race HUD for the NGUI scene. Awake reads the current level from LevelEnsure, hides
 * every top-left condition panel and turns on the ones for the level type and mode, filling in
 * digit sprites and the localized pass-condition text. Update runs only while
 * RoadInfo.g_currentRoad exists: it copies the player's HP and nitro into fill sprites and opens
 * the pause menu on Escape. Pausing freezes Time.timeScale and disables the road, and continuing
 * restores both. GameOver hands the results, carried in a GameEndData built with the constructor
 * for that mode, to the WinGameOverUI panel.
 */
using UnityEngine;
using System.Collections;
using System;
using Newtonsoft.Json;

public class GameInUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened HUD and is null before any
    /// Awake has run.
    /// </summary>
    public static GameInUI instance;

    /// <summary>
    /// 左上角通关条件：0一般，1时间限制，2野蛮，3追击
    /// </summary>
    public GameObject[] LeftTopObj;
    /// <summary>
    /// 暂停菜单对象
    /// </summary>
    public GameObject stopObj;
    /// <summary>
    /// 左上角金币数字
    /// </summary>
    public UISprite[] coinNumSprite;
    /// <summary>
    /// 金币的数值
    /// </summary>
    [HideInInspector]
    public int coinNum = 0;
    /// <summary>
    /// 车损坏对象
    /// </summary>
    public GameObject carBrokenObj;

    /// <summary>
    /// 游戏结束
    /// </summary>
    public GameObject gameOverObj;

    #region --------------怒气进度--------------
    /// <summary>
    /// 怒气进度条黄
    /// </summary>
    public UISprite nitroYellowSprite;

    /// <summary>
    /// 怒气进度条白
    /// </summary>
    public UISprite nitroWhiteSprite;

    /// <summary>
    /// 怒气进度值
    /// </summary>
    public UISprite nitroAccSprite;

    /// <summary>
    /// 怒气进度值
    /// </summary>
    public UISprite accBgGround;
    #endregion

    #region --------------漂移进度--------------
    /// <summary>
    /// 漂移进度
    /// </summary>
    public GameObject driftDistanceObj;

    /// <summary>
    /// 漂移距离
    /// </summary>
    [HideInInspector]
    public float totalDriftDistance;

    /// <summary>
    /// 漂移进度数值
    /// </summary>
    public UISprite[] driftDistance;
    #endregion

    #region --------------竞速进度--------------
    public UISprite[] sprintTime;      // 竞速剩余时间
    public GameObject sprintTimeObj;   // 竞速赛剩余时间物体
    #endregion

    #region --------------场点追杀--------------
    /// <summary>
    /// 场点追杀 - 检查点总次数数值
    /// </summary>
    public UISprite[] totalCheckPoints;

    /// <summary>
    /// 场点追杀 - 检查点已经通过的次数
    /// </summary>
    public UISprite[] getedCheckPoint;
    #endregion

    #region --------------连杀--------------
    /// <summary>
    /// 连杀 - 击杀总次数数值
    /// </summary>
    public UISprite[] totalKoNum;

    /// <summary>
    /// 连杀 - 已击杀的次数
    /// </summary>
    public UISprite[] getedKoNum;
    #endregion

    #region --------------我的车的HP--------------
    /// <summary>
    /// 我的车的HP
    /// </summary>
    public UISprite carHp;
    #endregion

    /// <summary>
    /// 所有AI车辆的碰撞HP
    /// </summary>
    private int totalpoint;

    /// <summary>
    /// 关卡条件描述文本
    /// </summary>
    public UILabel passLevelDescript;

    /// <summary>
    /// 左边按钮的GameObject
    /// </summary>
    public GameObject leftButton;

    /// <summary>
    /// 右边按钮的GameObject
    /// </summary>
    public GameObject rightButton;

    /// <summary>
    /// 漂移按钮的GameObject
    /// </summary>
	public GameObject driftSprite;

    /// <summary>
    /// UICamera
    /// </summary>
	public UICamera uiCamera;

    /// <summary>
    /// 车辆属性
    /// </summary>
    public UILabel carAttribute;

    /// <summary>
    /// Copied from LevelEnsure once in Awake, so later changes to LevelEnsure._userCarData are not
    /// seen here.
    /// </summary>
    private UserCarData userCarData;   // 玩家数据
    private GameObject loadingObj;
    public void Awake()
    {
        instance = this;
        // Wraps any serialized value below 1000, e.g. 1250 becomes 250; a negative value stays
        // negative.
        totalDriftDistance = totalDriftDistance % 1000;
        userCarData = LevelEnsure._userCarData;
        // Starts at 1 so the first digit sprite stays on while the rest are hidden.
        for (int i = 1; i < coinNumSprite.Length; i++)
        {
            coinNumSprite[i].gameObject.SetActive(false);
        }
        // Every panel is hidden first so that only the branch chosen below decides what shows.
        for (int i = 0; i < LeftTopObj.Length; i++)
        {
            LeftTopObj[i].SetActive(false);
        }
        coinNumSprite[0].spriteName = "car_youxineizi_shu0";
        #region ----------界面层面初始化------------
        // Start of the timing that is logged after the setup switch.
        DateTime startTime = DateTime.Now;
        // Three nesting levels pick the panels: LevelType, then for type 0 LevelEnsure.gameMode,
        // then the level's GameMode or expertGameMode; an unmatched value at any level shows no
        // panel.
        switch (LevelEnsure.levelData.LevelType)
        {
            case 0:  //C过关
                switch (LevelEnsure.gameMode)
                {
                    case 0: // 排位赛模式
                        switch (LevelEnsure.levelData.GameMode)
                        {
                            case 1:
                                LeftTopObj[0].SetActive(true);  // 准备排名动画对象开启
                                // baseRule[1] fills the rank placeholder of the localized ranking
                                // text.
                                passLevelDescript.text = string.Format(MyLocalization.getMessageByKey("PASSRANKCONDITION", Language.chinese), LevelEnsure.levelData.baseRule[1]);
                                break;
                            case 2:
                                LeftTopObj[1].SetActive(true);  // 时间上显示剩余时间
                                // baseRule[3] is the time value for the time-limit text.
                                passLevelDescript.text = string.Format(MyLocalization.getMessageByKey("PASSTIMECONDITION", Language.chinese), LevelEnsure.levelData.baseRule[3]);
                                break;
                            case 3:
                                LeftTopObj[3].SetActive(true);
                                // baseRule[1] is the kill target, while baseRule[2] goes into the
                                // description below.
                                int totalKoNumTmp = LevelEnsure.levelData.baseRule[1];
                                // Splits the target into tens and units, e.g. 12 gives suffixes 1
                                // and 2; values of 100 or more give a tens suffix of 10 or more,
                                // e.g. 123 gives 12 and 3.
                                totalKoNum[0].spriteName = "car_youxinei__zi_" + totalKoNumTmp / 10;
                                totalKoNum[1].spriteName = "car_youxinei__zi_" + totalKoNumTmp % 10;
                                // The kills-so-far counter starts at 00.
                                getedKoNum[0].spriteName = "car_youxinei_zi_0";
                                getedKoNum[1].spriteName = "car_youxinei_zi_0";
                                passLevelDescript.text = string.Format(MyLocalization.getMessageByKey("PASSKOCONDITION", Language.chinese), LevelEnsure.levelData.baseRule[2]);
                                break;
                            default:
                                break;
                        }
                        break;
                    case 1: // 专家赛模式
                        switch (LevelEnsure.levelData.expertGameMode)
                        {
                            // Expert modes 0 and 2 both show panels 0 and 2, while mode 1 shows
                            // only panel 0; no expert mode sets the description text.
                            case 0:// 准备动画
                                LeftTopObj[0].SetActive(true);
                                LeftTopObj[2].SetActive(true);
                                break;
                            case 1:// 剩余时间
                                LeftTopObj[0].SetActive(true);
                                break;
                            case 2:
                                LeftTopObj[0].SetActive(true);
                                LeftTopObj[2].SetActive(true);
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                break;
            case 1: // A过关
                switch (LevelEnsure.levelData.GameMode)  // 通关条件
                {
                    case 1:  // 时间
                        LeftTopObj[1].SetActive(true);
                        passLevelDescript.text = string.Format(MyLocalization.getMessageByKey("PASSTIMECONDITION", Language.chinese), LevelEnsure.levelData.baseRule[3]);
                        break;
                    case 2:  // 押送  
                        // Mode 2 of type 1 shows the ranking panel and panel 2 together, with the
                        // ranking text built from baseRule[1].
                        LeftTopObj[0].SetActive(true);
                        LeftTopObj[2].SetActive(true);
                        passLevelDescript.text = string.Format(MyLocalization.getMessageByKey("PASSRANKCONDITION", Language.chinese), LevelEnsure.levelData.baseRule[1]);
                        break;
                    case 3:  // 连杀
                        // Same tens/units split as the type-0 kill mode, but this branch shows
                        // panel 1 and uses the time-limit text with baseRule[3].
                        int totalKoNumTmp = LevelEnsure.levelData.baseRule[1];
                        totalKoNum[0].spriteName = "car_youxinei_zi_" + totalKoNumTmp / 10;
                        totalKoNum[1].spriteName = "car_youxinei_zi_" + totalKoNumTmp % 10;
                        getedKoNum[0].spriteName = "car_youxinei_zi_0";
                        getedKoNum[1].spriteName = "car_youxinei_zi_0";
                        LeftTopObj[1].SetActive(true);
                        passLevelDescript.text = string.Format(MyLocalization.getMessageByKey("PASSTIMECONDITION", Language.chinese), LevelEnsure.levelData.baseRule[3]);
                        break;
                    default:
                        break;
                }
                break;
            // Type 2 enables no panel and leaves the description text unchanged.
            case 2: // 隐藏关卡
                break;

            default:
                break;
        }
        #endregion
        // Keeps the screen from dimming while the race runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep; // 游戏中屏幕保持常亮
        ToolsUtil.debugLog("@#$ 1 GameInUI.Start()");
        ToolsUtil.debugLog("@#$ 3 GameInUI.Start()");
        // The game-over panel starts hidden, which lets OnClickPause open the pause menu.
        gameOverObj.SetActive(false);
        TimeSpan passTime = DateTime.Now - startTime;
        ToolsUtil.debugLog("@#$ GameInUI.Start() passTime.TotalMilliseconds=" + passTime.TotalMilliseconds + ",allTime=" + (DateTime.Now - ToolsUtil.beginLoadingTime).TotalMilliseconds);

        // The description starts hidden; other code can show it with
        // setPassLevelDescriptActive(true) and hide it again through waitScendToCloseLevelLabel.
        setPassLevelDescriptActive(false);  // 进入游戏关闭描述文本
    }


    #region --------------检查当前的操作模式--------------
    /// <summary>
    /// 检查当前的操作模式
    /// </summary>
    public void checkControlMode()
    {
        // A missing key counts as 1 (button steering); any other stored value selects tilt
        // steering.
        int value = PlayerPrefs.GetInt("CarControl", 1);
        if (value == 1)
        {
            leftButton.SetActive(true);
            rightButton.SetActive(true);
            driftSprite.gameObject.SetActive(false);
            // uiCamera must carry a SteerGravity component, which is switched off in button mode
            // and on in tilt mode.
            uiCamera.GetComponent<SteerGravity>().enabled = false;
        }
        else
        {
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            driftSprite.gameObject.SetActive(true);
            uiCamera.GetComponent<SteerGravity>().enabled = true;
        }
    }
    #endregion

    #region --------------2s后关闭提示文本--------------
    /// <summary>
    /// 2s后关闭提示文本
    /// </summary>
    public void waitScendToCloseLevelLabel()
    {
        // Each call starts a separate wait, so two calls within two seconds hide the label at the
        // time set by the first.
        StartCoroutine(ActivePassLevelLabel());
    }
    #endregion

    /// <summary>
    /// 设置通关条件描述文本启动
    /// </summary>
    /// <param name="active">bool类型</param>
    public void setPassLevelDescriptActive(bool active)
    {
        passLevelDescript.gameObject.SetActive(active);
    }

    /// <summary>
    /// 2秒后停留的文本隐藏
    /// </summary>
    /// <returns>The pass level label.</returns>
    IEnumerator ActivePassLevelLabel()
    {
        // WaitForSeconds uses scaled time, so the two seconds do not pass while the game is paused
        // at timeScale 0.
        yield return new WaitForSeconds(2f);
        passLevelDescript.gameObject.SetActive(false);
    }

    void Update()
    {
        if (RoadInfo.g_currentRoad != null)
        {
            // Fills the first child of carBrokenObj with the HP that the road reports for racer 0.
            carBrokenObj.transform.GetChild(0).GetComponent<UISprite>().fillAmount = RoadInfo.g_currentRoad.GetRacerHP(0);
            // Escape pauses only when GameInRunTime reports isTimeScale and the new-player guide
            // is not running.
            if (Input.GetKeyDown(KeyCode.Escape) && GameInRunTime.instance.isTimeScale && !NewPlayerGuideFunc.isNewPlayerGuide)
            {
                if (RoadInfo.g_currentRoad != null)
                {
                    RoadInfo.g_currentRoad.RoadSetEnable(false);
                }
                OnClickPause();
            }

            // 设置怒气进度
            nitroAccSprite.fillAmount = RoadInfo.g_currentRoad.GetPlayerNitroCnt();
            // Any positive nitro plays the tweens forward and shows the child glow; zero plays
            // them back and also snaps scale and color to their defaults at once.
            if (nitroAccSprite.fillAmount > 0)
            {
                accBgGround.GetComponent<TweenColor>().PlayForward();
                accBgGround.GetComponent<TweenScale>().PlayForward();
                accBgGround.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                accBgGround.GetComponent<TweenColor>().PlayReverse();
                accBgGround.GetComponent<TweenScale>().PlayReverse();
                accBgGround.transform.localScale = Vector3.one;
                accBgGround.GetComponent<UISprite>().color = Color.white;
                accBgGround.transform.GetChild(0).gameObject.SetActive(false);
            }
            // The yellow bar is forced on each frame and tracks the same nitro value as
            // nitroAccSprite.
            nitroYellowSprite.gameObject.SetActive(true);
            nitroYellowSprite.fillAmount = RoadInfo.g_currentRoad.GetPlayerNitroCnt();
        }
    }

    /// <summary>
    /// Undoes OnClickPause: resumes time, hides the menu and re-enables the road.
    /// </summary>
    public void ContinueGame()
    {
        Time.timeScale = 1f;
        stopObj.SetActive(false);
        if (RoadInfo.g_currentRoad != null)
        {
            RoadInfo.g_currentRoad.RoadSetEnable(true);
        }
    }

    public void OnClickPause()
    {
        // Pause does nothing while the game-over panel is showing, so the menu cannot cover the
        // result screen.
        if (!gameOverObj.activeSelf)
        {
            stopObj.SetActive(true);
            if (RoadInfo.g_currentRoad != null)
            {
                RoadInfo.g_currentRoad.RoadSetEnable(false);
            }
            // Freezes scaled time and physics; Update keeps running, so input is still read.
            Time.timeScale = 0;
        }
    }

    #region --------------游戏结束点击事件--------------
    /// <summary>
    /// 游戏结束点击事件
    /// </summary>
    /// <param name="isWin">是否胜利</param>
    /// <param name="gameEndData">游戏结束数据</param>
    /// <param name="achievementInfo">成就对象，需要根据成就动态改变</param>
	public void GameOver(bool isWin, GameEndData gameEndData, AchievementInfo achievementInfo)
    {
        // The panel is activated first, then the WinGameOverUI on it receives the outcome and the
        // data for this mode.
        gameOverObj.SetActive(true);
        gameOverObj.GetComponent<WinGameOverUI>().SetGameWinAndFail(isWin, gameEndData, achievementInfo);
    }
    #endregion
    #region --------------返回主界面--------------
    /// <summary>
    /// 返回主界面
    /// </summary>
	public void OnClickBackToMainScreen()
    {
        // Time.timeScale is global and survives a scene load, so it is reset here after a pause
        // left it at 0.
        Time.timeScale = 1f;
        stopObj.SetActive(false);
        gameOverObj.SetActive(false);
        // Loads the loading prefab from Resources and gives it the target scene name.
        loadingObj = Instantiate(Resources.Load("Loading/LoadingUIRoot")) as GameObject;
        loadingObj.GetComponent<Loading>().SetSceneName("MainScreen");
    }
    #endregion

    #region --------------漂移反馈状态--------------
    /// <summary>
    /// 漂移反馈状态，触发加速
    /// </summary>
	public void OnClickAccelButton()
    {
        // Forwards the accelerate press to RacingUI.
        RacingUI.instance.ToggleSprintState();//触发加速按钮
    }
    #endregion
}
#region -------------游戏结束数据类---------------
/// <summary>
/// 游戏结束数据类
/// </summary>
public class GameEndData
{
    /// <summary>
    /// Each constructor fills only the fields of one result type; the others keep their default of
    /// 0.
    /// </summary>
    public int carRank;
    public int carTotalRank;

    public float timeRest;      // 时间条件中剩余时间
    public float checkPtCnt;
    public float nCurrentCheckPt;

    public float fHP;

    public int nMinCnt;
    public int nCurCnt;
    public float koTimeRest;    // 连杀中剩余时间

    /// <summary>
    /// Ranking result, e.g. new GameEndData(3, 8) for 3rd of 8 resolves to this overload.
    /// </summary>
    public GameEndData(int _rank, int _carTotalRank)
    {
        carRank = _rank;
        carTotalRank = _carTotalRank;
    }

    /// <summary>
    /// Time-limit result: remaining time and checkpoint counts, stored as floats.
    /// </summary>
    public GameEndData(float _timeRest, int _checkPtCnt, int _nCurrentCheckPt)
    {
        timeRest = _timeRest;
        checkPtCnt = _checkPtCnt;
        nCurrentCheckPt = _nCurrentCheckPt;
    }

    /// <summary>
    /// Rank plus HP; new GameEndData(2, 0.5f) picks this overload over the (int, int) one.
    /// </summary>
    public GameEndData(int _rank, float _fHP)
    {
        carRank = _rank;
        fHP = _fHP;
    }

    /// <summary>
    /// Kill result: target count, current count and remaining time, e.g. new GameEndData(10, 7,
    /// 12.5f).
    /// </summary>
    public GameEndData(int nMinDestroyCnt, int nCurrentKOCnt, float fTimeRest)
    {
        nMinCnt = nMinDestroyCnt;
        nCurCnt = nCurrentKOCnt;
        koTimeRest = fTimeRest;
    }
}
#endregion
