/*
 * Settings panel that mirrors the saved Music, Sound, Shake and CarControl values into its toggles
 * and control buttons. Start then asks the current road to refresh its control mode. The toggle
 * handlers flip the saved 0/1 values, and the audio handlers ask the road to reload sound
 * settings. ChangeControl swaps the steering scheme and the UI camera's SteerGravity component,
 * saves it as 1 or 2, and notifies the road.
 */
using UnityEngine;

public class GameInSet : MonoBehaviour
{
    public UIToggle musicToggle;
    public UIToggle soundToggle;
    public UIToggle controlToggle;
    public UIToggle shakeToggle;

    bool isSupportAcceleration;
    public GameObject leftButton;
    public GameObject rightButton;
    public UIButton driftSprite;

    public UICamera uiCamera;
    public GameObject userObj;
    public GameObject acode;

    // Use this for initialization
    void Start()
    {
        //设置是否运行背景音乐按钮,0为start播放状态   1为关闭状态
        if (PlayerPrefs.GetInt("Music", 0) == 1)
        {
            musicToggle.value = false;
        }
        // A stored value other than 0 or 1 matches neither check and leaves the toggle at its
        // scene value. The same holds for sound and shake.
        if (PlayerPrefs.GetInt("Music", 0) == 0)
        {
            musicToggle.value = true;
        }

        //设置是否运行音效按钮,0为start播放状态   1为关闭状态
        if (PlayerPrefs.GetInt("Sound", 0) == 1)
        {
            soundToggle.value = false;
        }
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
            soundToggle.value = true;
        }

        if (PlayerPrefs.GetInt("Shake", 0) == 0)
        {
            shakeToggle.value = true;
        }
        else if (PlayerPrefs.GetInt("Shake", 0) == 1)
        {
            shakeToggle.value = false;
        }

        //选择将游戏控制类型设置为加速或方向盘
        //加速状态为:选择直立按钮出现,轮盘转向
        //方向盘状态为:选择触控按钮出现,倾斜转向
        var temp = PlayerPrefs.GetInt("CarControl", 1);
        // A value of 1, or a missing key, turns the toggle on and shows the left/right buttons;
        // any other value selects the other mode. Start does not touch SteerGravity, so its
        // enabled state comes from the scene until ChangeControl runs.
        if (temp == 1)
        {
            controlToggle.value = true;
            isSupportAcceleration = false;

            //启动方向盘功能:
            //移除操控车辆的按钮
            leftButton.SetActive(true);
            rightButton.SetActive(true);
            driftSprite.gameObject.SetActive(false);
        }
        else
        {
            controlToggle.value = false;
            isSupportAcceleration = true;

            //启动加速踏板功能
            //添加操控车辆的按钮
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            driftSprite.gameObject.SetActive(true);
        }

        // Unlike the audio handlers, this call has no null check, so RoadInfo.g_currentRoad must
        // exist before this panel starts.
        RoadInfo.g_currentRoad.UpdateControlMod();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //运行是否关闭背景音乐
    public void OnClickMusicToggle()
    {
        // This flips between 0 (on) and 1 (off); a stored value other than 1 is treated as on and
        // becomes 1.
        if (PlayerPrefs.GetInt("Music", 0) == 1)
        {
            PlayerPrefs.SetInt("Music", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        // The road reloads audio settings only when one exists; otherwise only the saved value
        // changes.
        if (RoadInfo.g_currentRoad != null)
        {
            RoadInfo.g_currentRoad.UpdateSoundSet();
        }
    }

    public void OnClickSoundToggle()
    {
        if (PlayerPrefs.GetInt("Sound", 0) == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
        }

        if (RoadInfo.g_currentRoad != null)
        {
            RoadInfo.g_currentRoad.UpdateSoundSet();
        }
    }

    //设置是否开启震动功能
    public void OnShakeToggle()
    {
        // Here the check is reversed: any value other than 0 is treated as off and becomes 0.
        if (PlayerPrefs.GetInt("Shake", 0) == 0)
        {
            PlayerPrefs.SetInt("Shake", 1);

        }
        else
        {
            PlayerPrefs.SetInt("Shake", 0);

        }
    }

    //切换对摄像头的触屏控制
    public void ChangeControl()
    {
        // The flag flips and is saved as 1 or 2. SteerGravity on the UI camera is disabled in mode
        // 1 and enabled in mode 2, matching the visible buttons.
        if (isSupportAcceleration == true)
        {
            isSupportAcceleration = !isSupportAcceleration;

            PlayerPrefs.SetInt("CarControl", 1);

            //启动方向盘功能:
            //移除操控车辆的按钮
            leftButton.SetActive(true);
            rightButton.SetActive(true);
            driftSprite.gameObject.SetActive(false);
            uiCamera.GetComponent<SteerGravity>().enabled = false;
        }
        else
        {
            isSupportAcceleration = !isSupportAcceleration;

            PlayerPrefs.SetInt("CarControl", 2);

            //启动加速踏板功能
            //添加操控车辆的按钮
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            driftSprite.gameObject.SetActive(true);
            uiCamera.GetComponent<SteerGravity>().enabled = true;
        }

        // The road is notified after the prefs and buttons change. As in Start, it must not be
        // null here.
        RoadInfo.g_currentRoad.UpdateControlMod();
    }

    public void OnClickUser()
    {
        userObj.SetActive(true);
    }

    public void OnClickAcode()
    {
        acode.SetActive(true);
    }
}
