/*
 * Switches between two car control schemes and stores the choice in PlayerPrefs under CarControl.
 * A value of 1 clears isSupportAcceleration and shows the left and right buttons while hiding the
 * drift sprite. Any other value sets the flag and does the reverse. Start restores the saved
 * scheme, and ChangeControl flips it and saves 1 or 2.
 */
using UnityEngine;

public class ChangeCarsControl : MonoBehaviour
{
    /// <summary>
    /// This is assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static ChangeCarsControl instance;
    //选择将游戏控制类型设置为加速或方向盘
    //正确状态为:选择直立按钮出现,轮盘转向
    //选择触控按钮出现,倾斜转向
    public bool isSupportAcceleration;
    /// <summary>
    /// This is the first UISprite found on this object or its children. Its sprite name shows which
    /// scheme is active.
    /// </summary>
    UISprite bgGroundSprite;

    public GameObject leftButton;
    public GameObject rightButton;
    public UISprite driftSprite;


    // Use this for initialization
    void Start()
    {
        instance = this;
        bgGroundSprite = GetComponentInChildren<UISprite>();
        // A missing key reads as 1, so with no saved choice the left/right button mode is used.
        // Any stored value other than 1, not only 2, selects the other branch.
        var temp = PlayerPrefs.GetInt("CarControl", 1);
        if (temp == 1)
        {
            bgGroundSprite.spriteName = ("car5_bisai_button_zhongli");
            isSupportAcceleration = false;

            //启动方向盘功能:
            //移除操控车辆的按钮
            leftButton.SetActive(true);
            rightButton.SetActive(true);
            driftSprite.gameObject.SetActive(false);
        }
        else
        {
            bgGroundSprite.spriteName = ("car5_bisai_button_chukong");
            isSupportAcceleration = true;

            //启动加速踏板功能
            //添加操控车辆的按钮
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            driftSprite.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeControl()
    {
        // Each call flips the flag and saves the new mode as 1 or 2, so the next Start restores
        // it. The two branches set the same button and sprite states as the matching branches in
        // Start.
        if (isSupportAcceleration == true)
        {
            isSupportAcceleration = !isSupportAcceleration;

            PlayerPrefs.SetInt("CarControl", 1);
            bgGroundSprite.spriteName = ("car5_bisai_button_zhongli");
            //启动方向盘功能:
            //移除操控车辆的按钮
            leftButton.SetActive(true);
            rightButton.SetActive(true);
            driftSprite.gameObject.SetActive(false);
        }
        else
        {
            bgGroundSprite.spriteName = ("car5_bisai_button_chukong");
            isSupportAcceleration = !isSupportAcceleration;

            PlayerPrefs.SetInt("CarControl", 2);
            //启动加速踏板功能
            //添加操控车辆的按钮
            leftButton.SetActive(false);
            rightButton.SetActive(false);
            driftSprite.gameObject.SetActive(true);
        }
    }

}
