/*
 * Runs the race camera for the player's kart: a three-step intro countdown with camera sweeps,
 * numbers and sounds, then a follow camera that reacts to steering, sprint, drift, shakes and
 * crashes, and a two-sweep cinematic at game over. LateUpdate is the per-frame dispatcher and
 * picks one mode from state integers: the crash sequence first, then game over, then the countdown
 * until m_nPosInitFlg goes negative, then following. The public begin/end, init and shock methods
 * only set state and start times, and LateUpdate uses them on later frames. Every mode reads the
 * kart pose again through getPlayerTransfrom. The countdown, crash and game-over modes also change
 * Time.timeScale.
 */
using System;
using UnityEngine;


public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Full car width and length in world units. They are halved when used, to place points at the
    /// kart's front-left and front-right corners.
    /// </summary>
    public const float _car_Width = 2.2f;
    public const float _car_Length = 4.38f;
    private const float CAMERAFIELDOFVIEW_GAMEOVER = 75f;
    private const float CAMERAFIELDOFVIEW_NORMAL = 75f;        //75f
    private const float CAMERAFIELDOFVIEW_SPRIT = 85f;        //85f
    /// <summary>
    /// Sprint shift along the kart's forward direction. It is negative, so sprinting moves the
    /// camera back by up to 0.5 units.
    /// </summary>
    private const float SPRINTCAMERA_FARLENGTH = -0.5f;
    /// <summary>
    /// Peak length of the short forward push that collisionCameraMove plays.
    /// </summary>
    private const float COLLISION_CAMERA_NEAR_CAR = 0.12f;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Start reaches the live camera object through this
    /// field.
    /// </summary>
    public static CameraController g_pMainCamera;

    public GameObject startCameraNum;
    public AudioClip[] startAudio;
    public AudioClip[] propAudio;

    /// <summary>
    /// Countdown step counter. Each call to onTimeCountDown with it is followed by a decrement, so
    /// it fires steps 3, 2, 1, then 0. When it reaches -1, LateUpdate stops calling countdown and
    /// starts following the kart.
    /// </summary>
    public int m_nPosInitFlg = 3;
    /// <summary>
    /// Remaining countdown units. countdown subtracts 0.8 × scaled delta time each frame, and each
    /// whole unit is one stage.
    /// </summary>
    protected float fCountdown = 3f;
    /// <summary>
    /// Start and end positions of the three countdown shots, in world space.
    /// resetCountDownCameraPos fills them.
    /// </summary>
    protected Vector3 m_countDown3Pos;
    private Vector3 m_countDownEnd3Pos;
    protected Vector3 m_countDown2Pos;
    private Vector3 m_countDownEnd2Pos;
    protected Vector3 m_countDown1Pos;
    private Vector3 m_countDownEnd1Pos;

    /// <summary>
    /// Game-over camera stage: -1 idle, 0 first sweep, 1 second sweep, -2 finished and holding.
    /// </summary>
    private int isWinGameOver = -1;
    /// <summary>
    /// Time scale reached at the end of the first game-over sweep. The second sweep eases back from
    /// it to 1.
    /// </summary>
    private float lastTimeScale = 1f;
    public AudioClip[] BgGameInAudioClip;

    /// <summary>
    /// Roll angle in degrees. LateUpdate applies it last, on top of the rotation set by the active
    /// mode.
    /// </summary>
    protected float m_fRotZ;

    /// <summary>
    /// Each call moves the roll 18% of the way toward 1.2 × fZ. For example, from 0 with fZ = 10
    /// the target is 12 and the roll becomes 2.16. Repeated calls approach the target smoothly.
    /// </summary>
    public void SetZRotation(float fZ)
    {
        m_fRotZ = Mathf.Lerp(m_fRotZ, fZ*1.2f, 0.18f);
    }

    private void Awake()
    {
        ToolsUtil.debugLog("@#$ CameraController Awake() begin");
        g_pMainCamera = this;
        ToolsUtil.debugLog("@#$ CameraController Awake() end");
    }

    void OnDestroy()
    {
        g_pMainCamera = null;
    }


    void Start()
    {
        ToolsUtil.debugLog("@#$ CameraController Start() begin");
        // Random.Range with int arguments leaves out the upper bound, so this is 0 or 1.
        // BgGameInAudioClip needs at least two entries.
        int nbgc = UnityEngine.Random.Range(0, 2);
        AudioClip cip = BgGameInAudioClip[nbgc];
        Camera.main.GetComponent<AudioSource>().clip = cip;
        PlayBackGroundSound();

        // Keeps the inspector offset as the straight-ahead target, because offset itself is
        // blended toward the drift offsets while following.
        FINALOFFSET = offset;

        // Removes any object tagged BgMusic so that it does not play alongside the in-game track.
        if (GameObject.FindGameObjectWithTag("BgMusic") != null)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("BgMusic");
            Destroy(obj);
        }
        // b and c time the countdown setup for the log line below.
        DateTime b = System.DateTime.Now;

        startCameraNum = GameObject.Find("GameInUI Root/Container/GameInMainUI/Sprite");

        ToolsUtil.debugLog("@#$ CameraControl2.cs Start() ");
        isWinGameOver = -1;
        // Needs the player kart and RacingUI.instance to exist already, because getPlayerTransfrom
        // reads both.
        resetCountDownCameraPos();
        TimeSpan c = System.DateTime.Now  - b;
        GameObject gameInUIobj = GameObject.Find("GameInUI Root/Container/GameInMainUI");
        if (gameInUIobj != null)
        {
            gameInUI = gameInUIobj.GetComponent<GameInUI>();
            gameInUI.checkControlMode();
        }
        ToolsUtil.debugLog("@#$ CameraControl2.Start() passTime.TotalMilliseconds=" + c.TotalMilliseconds + ",allTime=" + (System.DateTime.Now - ToolsUtil.beginLoadingTime).TotalMilliseconds);

        // Both drift offsets take y and z from offset and x from the inspector value of
        // rightDriftOffset.x, mirrored for the left side. For example, 0.07 with offset (0, 0.83,
        // -2) gives right (0.07, 0.83, -2) and left (-0.07, 0.83, -2).
        float tmpOfsetx = rightDriftOffset.x;
        rightDriftOffset = leftDriftOffset = offset;
        rightDriftOffset.x = tmpOfsetx;
        leftDriftOffset.x = -tmpOfsetx;

        g_pMainCamera.gameObject.SetActive(true);
    }

    public void StopBackGroundSound()
    {
        Camera.main.GetComponent<AudioSource>().Stop() ;
    }

    public void PlayBackGroundSound()
    {
        // A Music preference of 0, which is also the default when the key is unset, means play.
        // Any other value stops the track.
        int ibg = PlayerPrefs.GetInt("Music", 0);
        if (ibg == 0)
        {
            Camera.main.GetComponent<AudioSource>().Play();
        }
        else
        {
            Camera.main.GetComponent<AudioSource>().Stop();
        }       
    }

    private GameEndData _myData;
    private bool _gameOverState;

    private GameInUI gameInUI;
    private Vector3 playerPoisition;
    private float winGameOverCameraBeginMoveTime;
    Vector3 winGameOverCameraMoveToPosition;
    private Vector3 _leftPosition;
    private Vector3 _rightPosition;
    private bool isMoveToLeft;

    /// <summary>
    /// Only a call made while the stage is -1 does anything. The game-over data is stored so that
    /// GameOver can receive it after the second sweep.
    /// </summary>
    public void setGameOverCameraMoveInit(bool gameOverState, GameEndData myData)
    {
        if (isWinGameOver == -1)
        {
            _gameOverState = gameOverState;
            _myData = myData;

            isWinGameOver = 0;

            winGameOverCameraBeginMoveTime = Time.time;
            Quaternion playerRot;
            Vector3 playerPos;
            getPlayerTransfrom(out playerRot, out playerPos);
            Vector3 forward = playerRot * Vector3.forward;
            // Kart-relative corner points: half of (±width, 0, length) rotated by the kart, raised
            // 1 and pushed 1 forward. With no rotation, left is (-1.1, 1, 3.19).
            _leftPosition = playerRot * new Vector3(-_car_Width, 0f, _car_Length) * 0.5f + new Vector3(0f, 1f, 0f) + forward;
            _rightPosition = playerRot * new Vector3(_car_Width, 0f, _car_Length) * 0.5f + new Vector3(0f, 1f, 0f) + forward;

            // Unit vector from the left corner to the right one. The first target is placed 0.8
            // units beyond the chosen corner, outward.
            Vector3 offset = (_rightPosition - _leftPosition).normalized;
            isMoveToLeft = false;
            // Range(0, 9) returns 0 to 8, so only 6, 7 and 8 choose the left side, a 3 in 9
            // chance.
            if (UnityEngine.Random.Range(0, 9) > 5)
            {
                isMoveToLeft = true;
                winGameOverCameraMoveToPosition = _leftPosition - offset * 0.8f;
            }
            else
            {
                winGameOverCameraMoveToPosition = _rightPosition + offset * 0.8f;
            }

            Debug.DrawRay(playerPos + _leftPosition, _rightPosition - _leftPosition, Color.red, 1000);
            Debug.DrawRay(playerPos + _rightPosition, _leftPosition - _rightPosition, Color.blue, 1000);
            float anthorY = playerRot.eulerAngles.y - 0f;
            // 2y - y equals y, so the camera yaw equals the kart yaw.
            float anthorX = 2 * anthorY - anthorY;
            Quaternion cameraRot = Quaternion.Euler(0f, anthorX, 0f);
            Vector3 lookAtPoint = playerPos + cameraRot * lookAt;
            transform.LookAt(lookAtPoint);
            // Starts the cinematic from the world position where the countdown ended.
            transform.position = m_countDownEnd1Pos;
        }
    }

    private void setCameraFieldOfView(float fov)
    {
        Camera mainCamera = Camera.main;
        if (mainCamera != null)
        {
            mainCamera.fieldOfView = fov;
        }
    }

    /// <summary>
    /// Rebuilds the corner points each frame at height 1.5 and 0.5 forward, relative to the kart,
    /// so that the sweep targets move with the kart. playerPos is added when the camera is placed.
    /// </summary>
    private void onGameOverCameraMove(float updataTime)
    {
        Quaternion playerRot;
        Vector3 playerPos;
        getPlayerTransfrom(out playerRot, out playerPos);
        Vector3 forward = playerRot * Vector3.forward * 0.5f;
        _leftPosition = playerRot * new Vector3(-_car_Width, 0f, _car_Length) * 0.5f + new Vector3(0f, 1.5f, 0f) + forward;
        _rightPosition = playerRot * new Vector3(_car_Width, 0f, _car_Length) * 0.5f + new Vector3(0f, 1.5f, 0f) + forward;

        #region undefine
        if (isWinGameOver == 0)
        {
            if (isMoveToLeft)
            {
                winGameOverCameraMoveToPosition = _leftPosition;
            }
            else
            {
                winGameOverCameraMoveToPosition = _rightPosition;
            }

            setCameraFieldOfView(75);

            // Time.time is scaled, so this stage lasts one second of game time and takes longer in
            // real time as the slowdown deepens.
            float winGameOverCameraMoveTime = (Time.time - winGameOverCameraBeginMoveTime) * 1f;
            // Slows the game from normal speed to 0.3 across the first sweep.
            Time.timeScale = Mathf.Lerp(1f, 0.3f, winGameOverCameraMoveTime);
            // Subtracting the pivot turns both endpoints into vectors from it, so Slerp swings the
            // camera along an arc around the pivot instead of a straight line. The pivot is added
            // back afterwards. This offset is the follow-offset field.
            Vector3 anchorPoint = (offset + winGameOverCameraMoveToPosition) * .5f;
            anchorPoint -= new Vector3(.5f, 0, 0);

            Quaternion fixRot = Quaternion.Euler(0f, playerRot.eulerAngles.y, 0f);
            Vector3 srcPoint = fixRot * (offset);

            transform.position = Vector3.Slerp(srcPoint - anchorPoint, winGameOverCameraMoveToPosition - anchorPoint, winGameOverCameraMoveTime) + playerPos + sprintCameraMoveVector;
            transform.position += anchorPoint;

            // At the end of the first sweep the reached corner becomes the start of the second
            // sweep, and the target switches to the opposite corner.
            if (winGameOverCameraMoveTime >= 1f)
            {
                isWinGameOver = 1;
                winGameOverCameraBeginMoveTime = Time.time;

                // Overwrites the follow offset field with the kart-relative corner.
                offset = winGameOverCameraMoveToPosition;

                if (isMoveToLeft)
                {
                    winGameOverCameraMoveToPosition = _rightPosition;
                }
                else
                {
                    winGameOverCameraMoveToPosition = _leftPosition;
                }
                lastTimeScale = Time.timeScale;
            }
        }
       else if (isWinGameOver == 1)
       {
            if (isMoveToLeft)
            {
                winGameOverCameraMoveToPosition = _rightPosition;
            }
            else
            {
                winGameOverCameraMoveToPosition = _leftPosition;
            }

            float winGameOverCameraMoveTime = (Time.time - winGameOverCameraBeginMoveTime) * 1f;
            // Eases the time scale back from the slowed value to 1 over one game second.
            Time.timeScale = Mathf.Lerp(lastTimeScale, 1f, winGameOverCameraMoveTime);

            Vector3 anchorPoint = (offset + winGameOverCameraMoveToPosition) * .5f;
            // SPRINTCAMERA_FARLENGTH is -0.5, so this moves the pivot 0.5 units toward +z in world
            // space.
            anchorPoint -= new Vector3(0, 0, SPRINTCAMERA_FARLENGTH);

            transform.position = Vector3.Slerp(offset - anchorPoint, winGameOverCameraMoveToPosition - anchorPoint, winGameOverCameraMoveTime) + playerPos + sprintCameraMoveVector;
            transform.position += anchorPoint;
            if (winGameOverCameraMoveTime >= 1f)
            {
                setCameraFieldOfView(75);
                // Stage -2 ends the sweeps, so GameOver is called only once, on this transition.
                isWinGameOver = -2;
                winGameOverCameraBeginMoveTime = Time.time;
                GameInUI.instance.GameOver(_gameOverState, _myData, RoadInfo.g_currentRoad.GetPlayerAchievement());
            }
        }
       else if (isWinGameOver == -2)
       {
            Vector3 targetPoint;
            if (isMoveToLeft)
            {
                targetPoint = _rightPosition;
            }
            else
            {
                targetPoint = _leftPosition;
            }
            // Both ends are the opposite corner, and Lerp clamps the factor at 1, so the camera
            // stays at that corner as the kart moves.
            transform.position = Vector3.Lerp(winGameOverCameraMoveToPosition, targetPoint, (Time.time - winGameOverCameraBeginMoveTime)) + playerPos;
        }
        #endregion
        transform.LookAt(playerPos + new Vector3(0f, 0.5f, 0f));
    }


    /// <summary>
    /// Fills in the kart pose and returns the steering value from RacingUI, whose sign chooses the
    /// follow offset. RoadInfo.g_currentRoad and RacingUI.instance must both be set.
    /// </summary>
    protected float getPlayerTransfrom(out Quaternion playerRot, out Vector3 playerPos)
    {
        IKartObj _player = RoadInfo.g_currentRoad.GetPlayer();
        _player.GetRealTransform(out playerRot, out playerPos);
        return RacingUI.instance.nSteerValue;
    }

    /// <summary>
    /// Builds the three countdown shots in world space from the kart's current pose. Shot 3 starts
    /// 10 units behind the kart and 1.5 up, then travels 10 units forward. Shot 2 starts beside one
    /// front corner and slides back. Shot 1 runs from the end of shot 2 to the normal follow
    /// position.
    /// </summary>
    private void resetCountDownCameraPos()
    {
        Quaternion playerRot;
        Vector3 playerPos;
        float steerValue = getPlayerTransfrom(out playerRot, out playerPos);

        Vector3 srcPost = playerPos;
        Vector3 playerRoadDirection = playerRot * Vector3.forward;

        Vector3 leftPosition = playerPos + playerRot * new Vector3(-_car_Width, 0f, _car_Length) * 0.5f;
        Vector3 rightPosition = playerPos + playerRot * new Vector3(_car_Width, 0f, _car_Length) * 0.5f;
        Vector3 offset = (rightPosition - leftPosition).normalized;

        float currentRotateY = transform.eulerAngles.y;
        float carRotY = playerRot.eulerAngles.y;
        float anthorY = carRotY - 0f;
        float anthorX = anthorY - 0f;
        Quaternion cameraRot = Quaternion.Euler(0f, anthorX, 0f);

        // The normal follow position, using FINALOFFSET rotated by the kart's yaw only.
        Vector3 FinalPosition = playerPos + cameraRot * FINALOFFSET + sprintCameraMoveVector;
        if (UnityEngine.Random.Range(0, 9) > 5)
        {
            m_countDown2Pos = leftPosition - offset * 0.8f;
        }
        else
        {
            m_countDown2Pos = rightPosition + offset * 0.8f;
        }
        // Kart at the origin facing +z, right side chosen: corner (1.1, 0, 2.19) plus 0.8 in x
        // gives (1.9, 0, 2.19). Adding 0.6 forward gives z 2.79, and the end is 2.8 back at z
        // -0.01. Both points take the follow height.
        m_countDown2Pos = m_countDown2Pos + playerRoadDirection * 0.6f;
        m_countDownEnd2Pos = m_countDown2Pos - playerRoadDirection * 2.8f;
        m_countDown2Pos.y = m_countDownEnd2Pos.y = FinalPosition.y;

        m_countDown1Pos = m_countDownEnd2Pos;
        m_countDownEnd1Pos = FinalPosition;

        m_countDown3Pos = srcPost + new Vector3(0f, 1.5f, 0f) - 10f * playerRoadDirection;
        m_countDownEnd3Pos = m_countDown3Pos + 10f * playerRoadDirection;

    }

    /// <summary>
    /// Plays the sound and UI change for one countdown step. Step 0 hides the number and calls
    /// StartRace. startAudio needs at least three clips, and startCameraNum must have been found in
    /// Start.
    /// </summary>
    private void onTimeCountDown(int nCnt)
    {
        Quaternion playerRot;
        Vector3 playerPos;
        getPlayerTransfrom(out playerRot, out playerPos);
        float volume = 0;
        int sound = PlayerPrefs.GetInt("Sound", 0);
        // A Sound preference of 0, which is also the default, means full volume. Any other value
        // mutes the clips.
        if (sound == 0)
        {
            volume = 1f;//开声音;
        }
        else
        {
            volume = 0f;//关声音;
        }
        switch (nCnt)
        {
            case 3:
                AudioSource.PlayClipAtPoint(startAudio[0], transform.position, volume);
                AudioSource.PlayClipAtPoint(startAudio[2], transform.position, volume);
                break;
            case 2:
                startCameraNum.GetComponent<UISprite>().spriteName = "car_youxineizi_2";
                AudioSource.PlayClipAtPoint(startAudio[0], transform.position, volume);
                break;
            case 1:
                startCameraNum.GetComponent<UISprite>().spriteName = "car_youxineizi_1";
                AudioSource.PlayClipAtPoint(startAudio[0], transform.position, volume);
                break;
            case 0:
                startCameraNum.gameObject.SetActive(false);
                AudioSource.PlayClipAtPoint(startAudio[1], transform.position, volume);
                transform.LookAt(playerPos);
                RoadInfo.g_currentRoad.StartRace();
                break;
            default:
                // Debug.Break pauses the editor when a step number outside 0 to 3 arrives.
                Debug.Break();
                break;
        }
    }

    private Vector3 _collisionCarPoint;
    private float _collisionCamaraMoveTime;
    private Vector3 _collisionOffSet;
    private Vector3 collisionPlayerPos;
    private Quaternion collisionPlayerRot;
    private int _collisionState = -1;
    private float _collisionTimeSacle = 0.2f;
    /// <summary>
    /// Starts the crash camera only while it is idle and a sprint is active. The current follow
    /// position is taken as the camera position.
    /// </summary>
    public void CollisionInit(Vector3 collisionPosition)
    {
        if (_collisionState == -1 && isSprint)
        {
            _collisionCarPoint = collisionPosition;
            _collisionCamaraMoveTime = Time.time;
            _collisionState = 0;

            Quaternion playerRot;                     //player Rotation
            Vector3 playerPos;                          //player Position
            getPlayerTransfrom(out playerRot, out playerPos);  //获取

            collisionPlayerPos = playerPos;          //取得player 坐标
            collisionPlayerRot = playerRot;          //取得player 角度

            float anthorY = playerRot.eulerAngles.y;    
           
            Vector3 cameraPos = playerPos + playerRot * offset + sprintCameraMoveVector;      //相机坐标
          
            Vector3 cameraDirection = cameraPos - collisionPosition;  //执行点指向相机
            Vector3 playerDirection = playerPos - collisionPosition;   //执行点指向车


            // The point returned from the kart, the collision point and the camera in the XZ
            // plane. It is lifted to the camera's height.
            Vector2 collisionPoint = ToolsUtil.getProjectionPoint(new Vector2(playerPos.x, playerPos.z),
                     new Vector2(_collisionCarPoint.x, _collisionCarPoint.z), new Vector2(cameraPos.x, cameraPos.z));

            Vector3 cameraCollisionPoint = new Vector3(collisionPoint.x, cameraPos.y, collisionPoint.y);

            // 2P - cameraPos mirrors the camera through that point. Subtracting playerPos makes
            // the result kart-relative.
            _collisionOffSet = 2*cameraCollisionPoint - cameraPos - playerPos;
 

            Debug.DrawLine(playerPos, collisionPosition,Color.green);
            Debug.DrawLine(cameraPos, collisionPosition, Color.yellow);
            Debug.DrawLine(cameraPos, cameraCollisionPoint, Color.red);
            transform.LookAt(_collisionCarPoint);
        }
    }


    /// <summary>
    /// Plays the two-leg crash move. Stage 0 pulls the camera 2 units behind its follow position
    /// over 1/8 game second. Stage 1 returns it over 1/10 game second, then restores time scale 1.
    /// Throughout, the camera looks at the kart's look point, because the Lerp factors 0 and 1 pick
    /// an endpoint.
    /// </summary>
    private void onCollisionCameraMove(float updateDeltaTime)
    {
     
        Quaternion playerRot;                     //player Rotation
        Vector3 playerPos;                          //player Position
        getPlayerTransfrom(out playerRot, out playerPos);  //获取

        float anthorY = playerRot.eulerAngles.y;

        Vector3 cameraPos = playerPos + playerRot * offset + sprintCameraMoveVector;      //相机坐标

        Vector3 forward = playerRot * Vector3.forward * -1;
        Vector3 lookch = collisionPlayerPos + collisionPlayerRot * lookAt;

        if (_collisionState == 0)
        {
           float collisionCameraMoveTime = (Time.time - _collisionCamaraMoveTime) * 8;
           Vector3 srcPoint = collisionPlayerRot * offset;
           Vector3 anthorPoint = (srcPoint + _collisionOffSet) * 0.5f;
           anthorPoint -= new Vector3(1, 0, 0);
            // Both ends are 0.2, so time runs at 0.2 for the whole move. At that speed, 1/8 game
            // second is 0.625 real seconds.
            Time.timeScale = Mathf.Lerp(_collisionTimeSacle, _collisionTimeSacle, collisionCameraMoveTime);

            transform.position = Vector3.Lerp( Vector3.zero, forward * 2, collisionCameraMoveTime) + cameraPos;
            transform.LookAt(Vector3.Lerp(playerPos +  playerRot * lookAt, _collisionCarPoint, 0));

            if (collisionCameraMoveTime >= 1f)
            {
                _collisionState = 1;
                _collisionCamaraMoveTime = Time.time;
                collisionPlayerPos = playerPos;
            }
        }
        else if (_collisionState == 1)
        {
            float collisionCameraMoveTime = (Time.time - _collisionCamaraMoveTime) * 10;
            Vector3 srcPoint = playerRot * offset;
            Vector3 anthorPoint = (srcPoint + _collisionOffSet) * 0.5f;
            anthorPoint -= new Vector3(1, 0, 0);

            transform.position = Vector3.Lerp(forward * 2, Vector3.zero, collisionCameraMoveTime) + cameraPos;
            transform.LookAt(Vector3.Lerp(_collisionCarPoint, playerPos + playerRot * lookAt, 1));

            Time.timeScale = Mathf.Lerp(_collisionTimeSacle, _collisionTimeSacle, collisionCameraMoveTime);
            if (collisionCameraMoveTime >= 1f)
            {
                Time.timeScale = 1f;
                _collisionState = -1;
                _collisionCamaraMoveTime = Time.time;
            }
        }
    }


    /// <summary>
    /// Skips everything while the game is paused at time scale 0. sprintCameraMove runs first every
    /// frame so that the sprint and drift shift and the field of view are current for whichever
    /// mode follows.
    /// </summary>
    void LateUpdate()
    {
        if(Time.timeScale == 0)
        {
            return;
        }

        sprintCameraMove();
        if (_collisionState != -1)
        {
            onCollisionCameraMove(Time.deltaTime);

        }
        else if(isWinGameOver != -1)
        {
            onGameOverCameraMove(Time.deltaTime);
        }
        else
        {
            if (m_nPosInitFlg < 0)
            {
                collisionCameraMove();
                cameraFloowTarget();

            }
            else
            {
                countdown(Time.deltaTime);
            }

        }
        transform.rotation *=  Quaternion.Euler(0f, 0f, m_fRotZ);

    }

    private float sprintBeginTime;
    private bool isSprint = false;
    private float sprintFarLength = 0f;
    private float sprintBeginFarLenth = 0f;
    /// <summary>
    /// Blends start from the current length and field of view, so toggling in the middle of a blend
    /// continues from where it is instead of jumping.
    /// </summary>
    public void beginSprintMoveCamera()
    {
        sprintBeginTime = Time.time;
        isSprint = true;
        sprintBeginFarLenth = sprintFarLength;
        beginSpritCameraFiledOfViewValue = currentSpritCameraFiledOfViewValue;
    }
    public bool IsSprint()
    {
        return isSprint;
    }
    public void endSprintMoveCamera()
    {
        sprintBeginTime = Time.time;
        isSprint = false;
        sprintBeginFarLenth = sprintFarLength;
        beginSpritCameraFiledOfViewValue = currentSpritCameraFiledOfViewValue;
    }

    private float driftBeginTime;
    private bool isDrift = false;
    private float driftFarLength = 0;
    private float driftBeginFarLenth = 0f;
    /// <summary>
    /// Drift uses the same restartable one-second blend toward its own shift of -0.25.
    /// </summary>
    public void beginDriftMoveCamera()
    {
        driftBeginTime = Time.time;
        isDrift = true;
        driftBeginFarLenth = driftFarLength;
    }
    public void endDriftMoveCamera()
    {
        driftBeginTime = Time.time;
        isDrift = false;
        driftBeginFarLenth = driftFarLength;
    }

    private Vector3 sprintCameraMoveVector = Vector3.zero;
    private float currentSpritCameraFiledOfViewValue = CAMERAFIELDOFVIEW_NORMAL;
    private float beginSpritCameraFiledOfViewValue = CAMERAFIELDOFVIEW_NORMAL;
    /// <summary>
    /// The blend factor is the number of game seconds since the last toggle, and Lerp clamps it at
    /// 1. For example, 0.5 s into a sprint from rest gives a length of -0.25 and a field of view of
    /// 80. The drift shift is added on top, so sprinting and drifting together can move the camera
    /// 0.75 units back.
    /// </summary>
    private void sprintCameraMove()
    {
        Quaternion playerRot;
        Vector3 playerPos;
        getPlayerTransfrom(out playerRot, out playerPos);
        Vector3 forwardDir = playerRot * Vector3.forward;
        float sprintCameraMoveTime = (Time.time - sprintBeginTime) * 1f;
        if (isSprint)
        {
            sprintFarLength = Mathf.Lerp(sprintBeginFarLenth, SPRINTCAMERA_FARLENGTH, sprintCameraMoveTime);
            currentSpritCameraFiledOfViewValue = Mathf.Lerp(beginSpritCameraFiledOfViewValue, CAMERAFIELDOFVIEW_SPRIT, sprintCameraMoveTime);
        }
        else
        {
            sprintFarLength = Mathf.Lerp(sprintBeginFarLenth, 0f, sprintCameraMoveTime);
            currentSpritCameraFiledOfViewValue = Mathf.Lerp(beginSpritCameraFiledOfViewValue, CAMERAFIELDOFVIEW_NORMAL, sprintCameraMoveTime);
        }

        setCameraFieldOfView(currentSpritCameraFiledOfViewValue);
        sprintCameraMoveVector = sprintFarLength * forwardDir;

        float driftCameraMoveTime = (Time.time - driftBeginTime);
        if (isDrift)
        {
            driftFarLength = Mathf.Lerp(driftBeginFarLenth, -0.25f, driftCameraMoveTime);
        }
        else
        {
            driftFarLength = Mathf.Lerp(driftBeginFarLenth, 0f, driftCameraMoveTime);
        }
        sprintCameraMoveVector += driftFarLength * forwardDir;
    }

    private float lastSteerControllerState = 0f;
    private float lastSteerControllerTime;

    /// <summary>
    /// Share of the gap to the kart yaw closed each frame: deltaTime × 4.2, about 7% at 60 fps.
    /// </summary>
    protected float damping = 4.2f;
    public Vector3 rightDriftOffset = new Vector3(0.07f, 1.2f, -2.3f);
    public Vector3 leftDriftOffset = new Vector3(-0.07f, 1.2f, -2.3f);
    public Vector3 forwardOffset = new Vector3(0, 0.7f, -2.26f);

    public Vector3 offset = new Vector3(0, 0.83f, -2.0f);
    public Vector3 FINALOFFSET = new Vector3(0, 0.83f, -2.0f);

    public Vector3 lookAt = new Vector3(0, 0.4f, 0.9f);

    /// <summary>
    /// Shake frame counters. A value below 10 means the shake is playing, and 100 means idle.
    /// </summary>
    protected int m_nShockYDelta = 100;
    protected int m_nShockXDelta = 100;

    public void CamShockYOnce()
    {
        m_nShockYDelta = 0;
    }

    /// <summary>
    /// Starting a pitch shake also cancels any yaw shake.
    /// </summary>
    public void CamShockXOnce()
    {
        m_nShockXDelta = 0;
        m_nShockYDelta = 100;
    }

    /// <summary>
    /// Scales the current offset per axis. For example, fz = 1.5 turns z -2 into -3.
    /// cameraFloowTarget then blends offset back toward its targets by 16% per frame, so the pull
    /// fades.
    /// </summary>
    public void PullCamera(float fx, float fy, float fz)
    {
        offset.x *= fx;
        offset.y *= fy;
        offset.z *= fz;
    }

    /// <summary>
    /// Follow mode. offset moves 16% per frame toward the left, right or straight offset by the
    /// sign of the steering value, with a dead zone of ±0.001. Only the kart's yaw is followed,
    /// through LerpAngle, so the camera does not tip with the kart's pitch or roll. The position is
    /// then set directly.
    /// </summary>
    private void cameraFloowTarget()
    {
        Quaternion playerRot;
        Vector3 playerPos;
        float steerValue = getPlayerTransfrom(out playerRot, out playerPos);
        float dampingPower = 0.16f;
        if (steerValue < -0.001f)   //左拐
        {
            offset = Vector3.Lerp(offset, leftDriftOffset, dampingPower);
        }
        else if (steerValue > 0.001f)    //右拐
        {
            offset = Vector3.Lerp(offset, rightDriftOffset, dampingPower);
        }
        else                             //直行
        {
            offset = Vector3.Lerp(offset, FINALOFFSET, dampingPower);

        }

        float currentRotateY = transform.eulerAngles.y;
        float carRotY = playerRot.eulerAngles.y;
        float wantedRotationAngle = Mathf.LerpAngle(currentRotateY, carRotY, Time.deltaTime * damping);
        Quaternion currentRotation = Quaternion.Euler(0, wantedRotationAngle, 0);
        Vector3 wantPosition = playerPos + currentRotation * lookAt;

        if (isSprint)
        {
            // Small vertical jitter of the look target, up to ±0.005, while sprinting.
            wantPosition.y += UnityEngine.Random.Range(-0.005f, 0.005f);
        }

        Vector3 cameraTargetPosition = playerPos + currentRotation * offset + sprintCameraMoveVector + collisionMoveVector;
        transform.position = cameraTargetPosition;
        transform.LookAt(wantPosition);

        // Sideways shake takes priority over vertical. Each frame adds sin((-2 + 0.4n)π) times the
        // amplitude; n=1 gives about 0.95 × 1.25 ≈ 1.19 degrees. The roll is added by LateUpdate.
        if (m_nShockXDelta < 10)
        {
            m_nShockXDelta++;
            transform.rotation *= Quaternion.Euler(
                                Mathf.Sin((-2 + m_nShockXDelta * 0.4f) * Mathf.PI) * 1.25f,
                                0, 0);
        }
        else if (m_nShockYDelta < 10)
        {
            m_nShockYDelta++;
            transform.rotation *= Quaternion.Euler(0,
                                Mathf.Sin((-2 + m_nShockYDelta * 0.4f) * Mathf.PI) * 0.5f,
                                0);
        }
    }

    /// <summary>
    /// Forward-push state: -1 idle, 0 playing.
    /// </summary>
    private float collision_State = -1f;
    private bool collision_moveForward = true;
    private float sleepTime;

    public void collisionCameraInit()
    {
        // Requires the push to be idle, at least 5 game seconds since the last push, and the
        // CollisionInit sequence to be running. LateUpdate calls collisionCameraMove only once
        // that sequence is back at -1.
        if (collision_State == -1f && Time.time - sleepTime > 5f && _collisionState != -1)
        {
            collision_State = 0f;
            sleepTime = collision_Camera_MoveTime = Time.time;
            collisionCameraBeginMoveLength = 0f;
            collisionCameraEndMoveLength = COLLISION_CAMERA_NEAR_CAR;
            collision_moveForward = true;
        }
    }
    private float collisionCameraMoveLength;
    private float collisionCameraBeginMoveLength;
    private float collisionCameraEndMoveLength;
    private float collision_Camera_MoveTime;
    private Vector3 collisionMoveVector = Vector3.zero;

    /// <summary>
    /// Plays the push as two legs of 0.1 game seconds each: out to 0.12 units along the kart's
    /// forward direction, then back. The push then returns to idle.
    /// </summary>
    private void collisionCameraMove()
    {
        if (collision_State == 0f)
        {
            Quaternion playerRot;                     //player Rotation
            Vector3 playerPos;                          //player Position
            getPlayerTransfrom(out playerRot, out playerPos);  //获取

            Vector3 forwardDir = playerRot * Vector3.forward;

            float collisionCameraMoveTime = (Time.time - collision_Camera_MoveTime) * 10f;
            collisionCameraMoveLength = Mathf.Lerp(collisionCameraBeginMoveLength, collisionCameraEndMoveLength, collisionCameraMoveTime);

            if (collisionCameraMoveTime >= 1f)
            {
                if (collision_moveForward)
                {
                    collision_moveForward = false;
                    collision_Camera_MoveTime = Time.time;
                    float sprintCameraBeginMoveLengthtmp = collisionCameraBeginMoveLength;
                    collisionCameraBeginMoveLength = collisionCameraEndMoveLength;
                    collisionCameraEndMoveLength = sprintCameraBeginMoveLengthtmp;
                }
                else
                {
                    collision_moveForward = true;
                    collision_Camera_MoveTime = Time.time;
                    float sprintCameraBeginMoveLengthtmp = collisionCameraBeginMoveLength;
                    collisionCameraBeginMoveLength = 0;
                    collisionCameraEndMoveLength = sprintCameraBeginMoveLengthtmp * .80f;
                    collision_State = -1f;
                    collisionCameraMoveLength = 0f;
                }
            }

            collisionMoveVector = collisionCameraMoveLength * forwardDir;

        }

    }

    /// <summary>
    /// Look target from the second countdown shot. The last shot blends away from it.
    /// </summary>
    private Vector3 lastLookAt = Vector3.zero;

    /// <summary>
    /// Three stages by the remaining count: above 2 is shot 3, above 1 is shot 2, and below that is
    /// shot 1. On the first frame of a stage it fires the step and jumps to the shot start. After
    /// that, ft, the time spent in the stage, drives the shot's Lerp or Slerp. It always returns
    /// true.
    /// </summary>
    private bool countdown(float delta)     //读秒
    {
        setCameraFieldOfView(CAMERAFIELDOFVIEW_NORMAL);

        Quaternion playerRot;
        Vector3 playerPos;
        float steerValue = getPlayerTransfrom(out playerRot, out playerPos);

        float timeChageValue = 0.6f;
        float cameraMoveSpeedValue = 0.25f * delta;
        // At 60 fps with time scale 0.8, delta is about 0.0133, so the count drops about 0.0107
        // per frame.
        fCountdown -= delta * 0.8f;

        //获取KART的前进方向向量
        Vector3 playerForwardDirection = playerRot * Vector3.forward;
        Vector3 playerLookAt = playerPos + playerForwardDirection * 2;
        
        if (fCountdown > 2f)
        {
            if (m_nPosInitFlg > 2)
            {
                onTimeCountDown(m_nPosInitFlg);
                m_nPosInitFlg--;
                transform.position = m_countDown3Pos;
                transform.LookAt(m_countDownEnd3Pos);
                // Recomputed on the first frame so that the later shots use the kart's pose at the
                // moment the countdown starts.
                resetCountDownCameraPos();
            }
            else
            {
                float ft = 3f - fCountdown;
                if (ft < timeChageValue)
                {
                    Time.timeScale = Mathf.Lerp(1f,  1f-timeChageValue, ft);
                }
                else
                {
                    Time.timeScale = Mathf.Lerp(1f - timeChageValue, 1f, ft);
                }

                // The value that stays for the frame is 0.8.
                Time.timeScale = 0.8f;
                transform.position = Vector3.Lerp(m_countDown3Pos, m_countDownEnd3Pos, ft);
                transform.LookAt(m_countDownEnd3Pos);
            }
        }
        else if (fCountdown > 1f)
        {
            if (m_nPosInitFlg > 1)
            {
                onTimeCountDown(m_nPosInitFlg);
                m_nPosInitFlg--;
                transform.position = m_countDown2Pos;
            }
            else
            {
                float ft = 2f - fCountdown;
                if (ft < timeChageValue)
                {
                    Time.timeScale = Mathf.Lerp(1f, 1f - timeChageValue, ft);
                }
                else
                {
                    Time.timeScale = Mathf.Lerp(1f-timeChageValue, 1f, ft);
                }

                Time.timeScale = 0.8f;
                transform.position = Vector3.Lerp(m_countDown2Pos, m_countDownEnd2Pos, ft);
            }

            // Looks at the point returned for the camera against the kart's heading line, which
            // runs from the kart to 2 units ahead. The point is raised 1 unit above the kart.
            Vector2 collisionPoint = ToolsUtil.getProjectionPoint(new Vector2(playerPos.x, playerPos.z),
                     new Vector2(playerLookAt.x, playerLookAt.z), new Vector2(transform.position.x, transform.position.z));
            lastLookAt = new Vector3(collisionPoint.x, playerPos.y + 1, collisionPoint.y);
            transform.LookAt(lastLookAt);
        }
        else
        {
            // ft goes from 0 when the count reaches 1 to above 1 once the count drops below 0.
            // Slerp and Lerp clamp it at 1.
            float ft = 1f - fCountdown;
            setCameraFieldOfView(Mathf.Lerp(CAMERAFIELDOFVIEW_NORMAL, CAMERAFIELDOFVIEW_NORMAL, ft));

            if (m_nPosInitFlg > 0)
            {
                onTimeCountDown(m_nPosInitFlg);
                m_nPosInitFlg--;

                Time.timeScale = 0.8f;
            }
            float carRotY = playerRot.eulerAngles.y;
            float anthorY = carRotY - 0f;
            float anthorX = anthorY - 0f;
            Quaternion cameraRot = Quaternion.Euler(0f, anthorX, 0f);

            Time.timeScale = 0.8f;
            // Past the end of shot 1, step 0 starts the race. The counter becomes -1, so
            // LateUpdate switches to following on the next frame, and time scale returns to 1.
            if (ft > 1f)
            {
                Vector3 FinalPosition = playerPos + cameraRot * offset + sprintCameraMoveVector;
                onTimeCountDown(m_nPosInitFlg);
                m_nPosInitFlg--;
                if (gameInUI != null)
                {
                    gameInUI.setPassLevelDescriptActive(true);
                    gameInUI.waitScendToCloseLevelLabel();
                }
                Time.timeScale = 1f;
            }

            float cameraDistance = -1.5f; //相机偏移

            Vector2 collisionPoint = ToolsUtil.getProjectionPoint(new Vector2(playerPos.x, playerPos.z),
                     new Vector2(playerLookAt.x, playerLookAt.z), new Vector2(transform.position.x, transform.position.z));

            Vector3 lookAtPosition = playerPos + cameraRot * lookAt;
            // The look target moves from the second shot's look point to the kart's normal look
            // point.
            lookAtPosition = Vector3.Lerp(lastLookAt, lookAtPosition, ft);
            transform.LookAt(lookAtPosition);

            // Pivot midway between the shot 1 endpoints, moved 3 units toward -z in world space.
            // Slerp around it arcs the camera from the side position to the follow position.
            Vector3 anthorPoint = (m_countDown1Pos + m_countDownEnd1Pos) * .5f;
            anthorPoint -= new Vector3(0, 0, 3);

            transform.position = Vector3.Slerp(m_countDown1Pos - anthorPoint, m_countDownEnd1Pos - anthorPoint, ft);

            transform.position += anthorPoint;

            Debug.DrawLine(m_countDown1Pos, m_countDownEnd1Pos, Color.red);
            Debug.DrawLine(m_countDown1Pos - anthorPoint, m_countDownEnd1Pos - anthorPoint, Color.green);
        }
        return true;
    }
}
