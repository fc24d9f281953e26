/*
 * Drives the in-race screen. Start sets the lap total and car count sprites. Escape and the pause
 * button freeze Time.timeScale and show GameOverObj, and the continue and back buttons undo that.
 * GameOver instantiates a result screen chosen by the saved game mode. The rocket button spawns a
 * missile, which FixedUpdate pushes along the player's heading until it is destroyed a second
 * later.
 */
using UnityEngine;

public class GameInMainUI : GameInMain
{
    public static GameInMainUI instance;

    public bool isTurnLeft;
    public bool isTurnRight;
    public float time;      //按钮按下的持续时间

    public UILabel driftDistanceLabel;

    public GameObject GameOverObj;
    public UISprite totalLapNum;        //设置的总圈数
    public UISprite lapNum;             //真正需要对比的圈数
    public UISprite startCameraNum;
    public float sliderDistance;

    public UISprite carRank;            //当前车辆的排名
    public UISprite carRankNum;         //当前所有的车辆数量

    public UISprite[] scoreSprite;

    public GameObject[] LeftTopObj;

    GameObject DaoDanObj;               //导弹
    public GameObject carBrokenObj;

    GameObject gameOverObj;             //游戏失败、寻宝成功、收集金币界面

    // Use this for initialization
    void Start()
    {
        instance = this;
        totalLapNum.spriteName = ("btn_youxinei_lanshu" + MapListManager.instance.setLapNum.ToString());
        // The car count is the number of direct children of the object named Cars, so that object
        // must exist when Start runs.
        carRankNum.spriteName = ("btn_youxinei_lanshu" + GameObject.Find("Cars").transform.childCount.ToString());

        int LEVEL_INFO = PlayerPrefs.GetInt("LEVEL_INFO");
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameInRunTime.instance.isTimeScale == true)
            {
                OnClickPause();
            }
        }

    }

    // Run physics calculation
    void FixedUpdate()
    {
        if (DaoDanObj != null)
        {
            // The missile moves 2 units per fixed step along the player's current forward, not its
            // own, so it keeps following the car's turns after launch.
            DaoDanObj.transform.Translate(playerGameObj.transform.forward * 2.0f, Space.World);
        }
        else
        {
            return;
        }
    }

    public void OnClickBackToMainScreen()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainScreen");
    }

    public void ContinueGame()
    {
        Time.timeScale = 1;
        GameOverObj.SetActive(false);
    }

    public void OnClickPause()
    {
        // Pausing freezes scaled time and reuses GameOverObj as the pause panel. ContinueGame
        // undoes both.
        Time.timeScale = 0;
        GameOverObj.SetActive(true);
    }

    public void GameOver(bool isWin)
    {
        // The prefab depends only on the saved GameModeType: 1 loads the win screen, 2 the
        // coin-challenge screen, and any other value creates nothing.
        if (PlayerPrefs.GetInt("GameModeType") == 1)
        {
            gameOverObj = Instantiate(Resources.Load("WinGameOVer/WinOverObject")) as GameObject;
            gameOverObj.transform.position = new Vector3(0, 0, 0);
            gameOverObj.transform.localScale = new Vector3(1, 1, 1);
        }

        if (PlayerPrefs.GetInt("GameModeType") == 2)
        {
            gameOverObj = Instantiate(Resources.Load("CoinChallengeGameOver/CoinChallengeOverObject")) as GameObject;
            gameOverObj.transform.position = new Vector3(0, 0, 0);
            gameOverObj.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    //发射导弹
    public void OnClickRocket()
    {
        GameObject DaoDanResource = Resources.Load("DaoDan/missiles") as GameObject;
        // The missile spawns 1 unit above the player's local position. Because only one missile
        // reference is kept, a second launch replaces it, and the earlier missile stops moving.
        DaoDanObj = Instantiate(DaoDanResource, playerGameObj.transform.localPosition + new Vector3(0, 1, 0), DaoDanResource.transform.rotation) as GameObject;
        float ang = GameObject.FindGameObjectWithTag("Player").transform.localEulerAngles.y;

        // The missile's yaw is the player's yaw minus 90 degrees; a player at 30 gives -60. Pitch
        // and roll keep the prefab's values.
        DaoDanObj.transform.localEulerAngles = new Vector3(DaoDanObj.transform.localEulerAngles.x, ang - 90, DaoDanObj.transform.localEulerAngles.z);

        destroyRocket();
    }

    //销毁导弹
    void destroyRocket()
    {
        // Once Unity destroys the missile, the field compares equal to null, so FixedUpdate stops
        // moving it.
        Destroy(DaoDanObj, 1.0f);//清理导弹实体
    }
}
