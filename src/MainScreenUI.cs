/*
 * Runs the uGUI race HUD for the player car. Start spawns the timer and boost prefabs, then finds
 * the object tagged "Player" and caches its rigidbody, angular drag, headlights and four wheel
 * colliders. Acceleration starts a boost (extra drag, force and field-of-view ramp, headlight
 * trails), and the StopAcceleration coroutine undoes it one second later. FixedUpdate builds the
 * race clock string while isTimeRun is set. Update applies the boost ramp, fades the lights, shows
 * the countdown, opens the game-over panel on Escape or isGameOver, and refreshes an FPS readout
 * about once a second.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using UnityEngine.UI;
using UnityGameInCarsScripts.CarScripts;
using Random=UnityEngine.Random;

public class MainScreenUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start rather than Awake, so it stays null until this object's Start has run; Update
    /// reads it as well.
    /// </summary>
    public static MainScreenUI instance = null;//界面管理事例
    //加速时的时间
    public Text AccelerationTimeText;

    //加速图标
    public GameObject accelerationSprite;

    //加速时间
    public GameObject accelerationTimeSprite;

    //大灯
    public GameObject light_Left;

    //大灯
    public GameObject light_Right;

    //渐变大灯的是否出现
    public bool isRemoveLight;

    //是否进入加速状态
    private bool isAcceleration;

    //玩家对象刚体
    private Rigidbody m_Rigidbody;

    //玩家对象角速度
    private float angularDrag;

    /// <summary>
    /// Filled in Start from the children of the player's child at index 17, in index order 0 to 3.
    /// </summary>
    [SerializeField]
    private WheelCollider[] m_WheelColliders = new WheelCollider[4];

    //反向行驶提示
    public Text wrongWayWarnLabel;

    //圈数按钮
    public RawImage lapNum;

    //设置圈数按钮
    public RawImage SetLapNum;

    //玩家用时
    private Text useTimeLabel;

    //游戏状态标志
    public bool isGameOver = false;

    //返回到主菜单按钮
    public bool isButtonReturn = false;

    //游戏的计时器
    public bool isTimeRun = false;

    //tick类型为rt64，跑一年都不会溢出，这应该是我们表示长时间游戏运行时间的最好的计数器类型。
    private long ticks = 0;

    /// <summary>
    /// The m frame count.
    /// </summary>
    private long mFrameCount = 0;      //帧数
    
    /// <summary>
    /// The m last frame time.
    /// </summary>
    private long mLastFrameTime = 0;   //上一帧的时间

    /// <summary>
    /// Static, so the last FPS value is shared by every instance.
    /// </summary>
    private static long mLastFps = 0;   //实时刷新时间

    //左上角帧数显示
    public Text fpsText_1;
    /// <summary>
    /// 游戏结束窗口
    /// </summary>
    public GameObject gameOverSprite;

    /// <summary>
    /// 游戏结束窗口的Text_1
    /// </summary>
    public Text gameOverSprite_averageSpeed;

    /// <summary>
    /// 游戏结束窗口的Text_2
    /// </summary>
    public Text gameOverSprite_UsedTime;

    /// <summary>
    /// 游戏结束窗口的Text_GameOver
    /// </summary>
    public Text gameOverSprite_Title;
    
    /// <summary>
    /// 游戏结束窗口的Button_Continue
    /// </summary>
    private GameObject gameOverSprite_Continue;
    
    /// <summary>
    /// 游戏结束窗口的Button_Again
    /// </summary>
    private GameObject gameOverSprite_Again;

    /// <summary>
    /// 加速时剩下的加速次数
    /// </summary>
    public Text CoinText;

    private string StrTime;

    public GameObject RunTimeObj;

    private GameObject runTimeObjClone;

    public GameObject AcceleObject;

    private GameObject acceleObjClone;

    #region 添加摄像机加速效果
    //添加摄像机
    //添加二段加速效果
    public Camera mainCamera;
    public bool isCameraView  = false;
    public float tt_time;
    #endregion

    #region 添加漂移
    public bool isDrift;

    /// <summary>
    /// 漂移按钮
    /// </summary>
    public Button driftButton;

    /// <summary>
    /// 漂移距离
    /// </summary>
    public Text driftDistance;

    /// <summary>
    /// 玩家当前的X轴旋转值
    /// </summary>
    public Vector3 playerRotate; 
    #endregion

    #region 加速按钮
    private float lastAccelerationTime;
    #endregion

    // Use this for initialization
    void Awake()
    {

    }

    /// <summary>
    /// Start must run after the Player-tagged car exists, because every lookup below depends on it.
    /// </summary>
    void Start()
    {
        #region 加载游戏运行时时间显示物体
        GameObject temp1 = Resources.Load("GameIn/TimeObjectPrefab") as GameObject;
        runTimeObjClone = GameObject.Instantiate(temp1);
        // The clone is re-parented first, then its local position and scale are reset so it sits
        // at the anchor's origin.
        runTimeObjClone.transform.parent = RunTimeObj.transform;
        runTimeObjClone.transform.localPosition = Vector3.zero;
        runTimeObjClone.transform.localScale = Vector3.one;
        #endregion
        #region 加载加速按钮旁的小方块物体
        GameObject temp2 = Resources.Load("GameIn/AcceleObjPrefab") as GameObject;
        acceleObjClone = GameObject.Instantiate(temp2);
        acceleObjClone.transform.parent = AcceleObject.transform;
        acceleObjClone.transform.localPosition = Vector3.zero;
        acceleObjClone.transform.localScale = Vector3.one;
        #endregion

        instance = this;
        m_Rigidbody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>();
        // The original drag is kept so StopAcceleration can restore it after the boost raises it
        // to 15.
        angularDrag = m_Rigidbody.angularDrag;
        light_Left = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Light_Left").gameObject;
        light_Right = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Light_Right").gameObject;
        for (int i = 0; i < m_WheelColliders.Length; i++)
        {
            m_WheelColliders[i] = GameObject.FindGameObjectWithTag("Player").transform.GetChild(17).GetChild(i).GetComponent<WheelCollider>();
        }

        isGameOver = false;
        isButtonReturn = false;
        isDrift = false;
        // The Again and Continue buttons are found by child position 2 and 3 of the game-over
        // panel.
        gameOverSprite_Again = gameOverSprite.transform.GetChild(2).gameObject;
        gameOverSprite_Continue = gameOverSprite.transform.GetChild(3).gameObject;

        gameOverSprite.SetActive(false);
    }

    /// <summary>
    /// 进入加速
    /// </summary>
    public void Acceleration()
    {
        if (GameObject.FindGameObjectWithTag("Player").activeSelf)
        {
            bool isGrounded = false;
            // The car counts as grounded when wheel 0 or wheel 2 touches ground.
            isGrounded = m_WheelColliders[0].isGrounded || m_WheelColliders[2].isGrounded;
            // The force and camera ramp start only below 60 speed and when grounded; above 15 the
            // headlights come on, so between 15 and 60 both happen.
            if (m_Rigidbody.velocity.magnitude < 60f && isGrounded)
            {
                m_Rigidbody.angularDrag = 15f;
                //摄像机修改
                isCameraView = true;
                tt_time = Time.time;
            }
            if (m_Rigidbody.velocity.magnitude > 15f)
            {
                light_Left.SetActive(true);
                light_Right.SetActive(true);
            }
            isRemoveLight = false;
            // Three seconds from now feeds the countdown text in Update.
            lastAccelerationTime = Time.time + 3f;
            isAcceleration = true;
            accelerationSprite.SetActive(isRemoveLight);
            accelerationTimeSprite.SetActive(!isRemoveLight);
            // Stopping by name first means a repeated press restarts the one-second timer instead
            // of stacking a second coroutine.
            StopCoroutine("StopAcceleration");
            StartCoroutine("StopAcceleration");
        }
    }

    /// <summary>
    /// 退出加速
    /// </summary>
    /// <returns></returns>
    IEnumerator StopAcceleration()
    {
        // One second of scaled time, so a pause stretches the boost.
        yield return new WaitForSeconds(1f);
        isRemoveLight = true;
        isAcceleration = false;
        AccelerationTimeText.text = string.Empty;
        m_Rigidbody.angularDrag = angularDrag;
        accelerationSprite.SetActive(isRemoveLight);
        accelerationTimeSprite.SetActive(!isRemoveLight);
        isCameraView = false;
        //摄像机
        tt_time = Time.time;
    }

    void FixedUpdate()
    {
        if (isTimeRun)
        {
            // Each FixedUpdate counts as one hundredth of a second; e.g. ticks 6543 gives 1
            // minute, 5 seconds and 43 hundredths, shown as "01:05:43".
            ticks++;
            //计算小时数
            long h = ticks / (60 * 60 * 100);
            //计算分钟数
            long m = (ticks - h * 60 * 60 * 100) / (60 * 100);
            //计算秒钟数
            long s = (ticks - h * 60 * 60 * 100 - m * 60 * 100) / 100;
            //计算10毫秒数
            long ms = ticks - h * 60 * 60 * 100 - m * 60 * 100 - s * 100;
            StrTime = string.Format("{0:00}:{1:00}:{2:00}", m, s, ms);
        }
    }

	//摄像机
    private void UpdateCamera(bool _isCameraView,float _tt_time)
    {
        if (_isCameraView)
        {
			//加速时的推力
            float value = Mathf.Lerp(30000, 10000, Time.time - _tt_time);
            m_Rigidbody.AddForce(m_Rigidbody.transform.forward * value * Time.deltaTime, ForceMode.Impulse);
			//加速时的视角变化
            mainCamera.fieldOfView = Mathf.Lerp(40, 50, (Time.time - _tt_time) * 2);
        }
        // After the boost it narrows from 50 back to 40 over half a second, and stops once it
        // reaches 40.
        if (!_isCameraView && mainCamera.fieldOfView > 40)
        {
			//再次时的视角变化
            mainCamera.fieldOfView = Mathf.Lerp(50, 40, (Time.time - _tt_time) * 2);
        }
    }

    // Update is called once per frame
    void Update()
    {
		//摄像机
        UpdateCamera(isCameraView, tt_time);

		//判断是否ok
        if (light_Left.activeSelf && instance.isRemoveLight)
        {
            light_Right.GetComponent<rcRtmTrail>().moveAllMesh();
            light_Left.GetComponent<rcRtmTrail>().moveAllMesh();
            light_Left.SetActive(false);
            light_Right.SetActive(false);
        }
        if (isAcceleration && lastAccelerationTime > Time.time)
        {
            // Shows the time left minus one, rounded; e.g. 0.2 s after a press, 3 − 0.2 − 1 = 1.8
            // shows "2".
            AccelerationTimeText.text = string.Format("{0:0}", (lastAccelerationTime - Time.time - 1));
        }


		//游戏结束
        if (Input.GetKeyDown(KeyCode.Escape) || isGameOver)
        {
            gameOverSprite.SetActive(true);
            if (isGameOver)    //胜利
            {
                // isButtonReturn lets the average speed be set only once: a random integer from
                // 150 to 249, after which the flag is cleared.
                if (isButtonReturn)
                {
                    float avregantSpeed = Random.Range(150, 250);
                    StringBuilder sbTemp1 = new StringBuilder(avregantSpeed.ToString());
                    sbTemp1.Insert(0, "平均时速:");
                    sbTemp1.Append("km/h");
                    gameOverSprite_averageSpeed.text = sbTemp1.ToString();
                    isButtonReturn = false;
                }
                gameOverSprite_Again.SetActive(true);
                gameOverSprite_Continue.SetActive(false);
                gameOverSprite_Title.text = "本 局 结 束";
                StringBuilder sbTemp2 = new StringBuilder(StrTime);
                sbTemp2.Insert(0, "用时:");
                gameOverSprite_UsedTime.text = sbTemp2.ToString();
                isTimeRun = false;
            }
            else//失败或者退出
            {
                // The Escape path freezes time and offers Continue, which calls ContinueGame to
                // resume.
                Time.timeScale = 0;
                gameOverSprite_Again.SetActive(false);
                gameOverSprite_Continue.SetActive(true);
                gameOverSprite_averageSpeed.text = string.Empty;
                gameOverSprite_Title.text = "是 否 继 续";
                gameOverSprite_UsedTime.text = string.Empty;
                isTimeRun = false;
            }
        }

		//检测游戏帧数
        mFrameCount++;
        // Milliseconds from DateTime ticks; the first frame sets the baseline.
        long now = DateTime.Now.Ticks / 10000;//当前的时间
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = DateTime.Now.Ticks / 10000;
        }
        if (now - mLastFrameTime >= 1000)
        {
            // Frames divided by elapsed seconds, e.g. 62 frames in 1016 ms gives 61.
            long fps = (long)(mFrameCount * 1.0f / ((now - mLastFrameTime) / 1000.0f));
            mLastFps = fps;
            mFrameCount = 0;
            mLastFrameTime = now;
            StringBuilder sbTemp = new StringBuilder(mLastFps.ToString());
            sbTemp.Insert(0, "FPS:");
            fpsText_1.text = sbTemp.ToString();
        }

    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ContinueGame()
    {
        // Restarts both time and the race clock that the Escape path stopped.
        Time.timeScale = 1;
        isTimeRun = true;
        gameOverSprite.SetActive(false);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void BackToMainScreen()
    {
        Time.timeScale = 1;
        // timeScale is reset before loading because it carries over into the next scene.
        Application.LoadLevel("MainScreen");
    }

    /// <summary>
    /// 漂移按钮关联事件
    /// </summary>
    public void DriftButtonEvent()
    {
        // Only sets the flag; it is cleared again only in Start.
        isDrift = true;
    }

}
