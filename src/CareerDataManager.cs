/*
 * Runs the paged career screen: it loads the normal and expert level lists into static fields and
 * hands them to every chapter page in the grid. It also reads PlayerPrefs keys to place a one-time
 * marker on a level and scrolls the SpringPanel to the stored chapter, one 1280-unit page per
 * chapter. Update sets the left and right arrows every frame from the spring target, and the arrow
 * buttons move that target by one page.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerDataManager : MonoBehaviour
{

    /// <summary>
    /// Static so that CareerDataSlot.PayResult can read and change these exact lists.
    /// SetAllLevelMessage then replaces them with freshly loaded lists.
    /// </summary>
    public static List<LevelData> careerModeDataList = new List<LevelData>();
    public static List<LevelData> careerExpertDataList = new List<LevelData>();
    //开启车系列关卡列表
    public static CareerDataManager instance;

    //生涯列表
    public GameObject careerListObj;

    //所有章节解锁都需要商金币
    public GameObject unLockObj;

    //Grid
    public UIGrid careerGrid;
    //Panel
    public UIPanel careerPanel;

    /// <summary>
    /// Never assigned in this class, so it stays 0 when passed to getLevelDataList.
    /// </summary>
    int careerType;


    //关卡章
    int chapter = 0;

    //左按钮
    public UIButton leftButton;
    //右按钮
    public UIButton rightButton;

    //初始化生涯第一章
    bool isTag = false;


    /// <summary>
    /// On the first enable, OnEnable runs before Start has set instance, so this rerun only happens
    /// on later enables with a pending marker.
    /// </summary>
    private void OnEnable()
    {
        // Start places the marker and scrolls once; a later opening that asks for a marker (the
        // part's "go to level") does it again.
        if (instance == this && PlayerPrefs.GetInt("isSign", 1) == 0)
        {
            Start();
        }
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
        //设置框框位置
        //如果从车队系关卡返回过来
        int _smallLevel = PlayerPrefs.GetInt("SmallLevel", 0);
        // One-based chapter, defaulting to 1. It indexes signObj as chapter - 1 and sets the
        // scroll page.
        chapter = PlayerPrefs.GetInt("LevelChapter", 1);

        for (int i = 0; i < signObj.Length; i++)
        {
            signObj[i].SetActive(false);
        }


        //刚通关后进入生涯界面
        if (PlayerPrefs.GetInt("isSign", 1) == 0)
        {
            // There is one marker per chapter. It moves to the local position of level
            // _smallLevel, counted from one, on that chapter's page, so SmallLevel must be at
            // least 1 here. Resetting isSign to 1 makes this happen only once.
            signObj[chapter - 1].SetActive(true);
            signObj[chapter - 1].transform.localPosition = careerGrid.transform.GetChild(chapter - 1).GetChild(_smallLevel - 1).localPosition;
            PlayerPrefs.SetInt("isSign", 1);
        }


        //默认章节左右控制按钮不可见
        if (chapter == 1)
        {
            // Chapter 1 is the leftmost of ten pages and chapter 10 the rightmost. Update later
            // sets the arrows again every frame.
            leftButton.gameObject.SetActive(false);
        }

        if (chapter == 10)
        {
            rightButton.gameObject.SetActive(false);
        }


        // Every chapter sets isTag so Update scrolls there once; chapter 1 too, as a later opening
        // (the part's "go to level") may find the panel on another page.
        Debug.Log("chapter1 =" + chapter);
        isTag = true;

        // Loads the lists and refreshes all pages after the scroll request is queued.
        SetAllLevelMessage();
    }

    //设置关卡信息
    public void SetAllLevelMessage()
    {
        careerModeDataList = LevelDataHelper.getLevelDataList(careerType, "基础关卡");

        careerExpertDataList = LevelDataHelper.getExpertCareerLevelDataList();

        //传入关卡信息
        for (int i = 0; i < careerGrid.transform.childCount; i++)
        {
            // Each grid child must carry a CareerDataList. Each page then shows or hides itself
            // from the data.
            careerGrid.transform.GetChild(i).GetComponent<CareerDataList>().SetListData(careerModeDataList, careerExpertDataList);

        }
    }


    //滚动视图用到的属性
    public GameObject[] signObj;

    // Update is called once per frame
    void Update()
    {
        // The arrow logic runs only while the panel has a SpringPanel component.
        if (careerPanel.GetComponent<SpringPanel>() != null)
        {
            if (isTag)
            {
                // Page target is -100 - (chapter - 1) * 1280, so chapter 3 gives -2660. Clearing
                // isTag makes it a one-time scroll.
                careerPanel.GetComponent<SpringPanel>().target = new Vector3(-100 - (chapter - 1) * 1280, 0, 0);
                careerPanel.GetComponent<SpringPanel>().enabled = true;
                isTag = false;
            }
            // -11620 is -100 - 9 * 1280, the target of the tenth and last page.
            if (careerPanel.GetComponent<SpringPanel>().target.x <= -11620)
            {
                rightButton.gameObject.SetActive(false);
                leftButton.gameObject.SetActive(true);
            }
            else if (careerModeDataList[(int)(careerPanel.GetComponent<SpringPanel>().target.x + 100) / (-1280) * 6].LevelState != (int)eLevelState.lockState)
            {
                // Otherwise the right arrow follows one level's state: (target.x + 100) / -1280
                // gives the zero-based page, and times 6 gives the list index. For example, -2660
                // gives page 2 and index 12.
                rightButton.gameObject.SetActive(true);
            }
            else
            {
                rightButton.gameObject.SetActive(false);
            }

            // Only the first page's target of -100 is above -1380. This check runs last, so on
            // that page the right arrow is always shown.
            if (careerPanel.GetComponent<SpringPanel>().target.x > -1380)
            {
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(true);
            }
            else
            {
                leftButton.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// 左按钮被点击
    /// </summary>
    public void OnClickLeftButton()
    {
        //开启弹簧效果
        careerPanel.GetComponent<SpringPanel>().enabled = true;
        // Moves one page left. The method applies no bound; Update hides the arrows at the ends.
        float _temp = careerPanel.GetComponent<SpringPanel>().target.x;
        _temp += 1280;
        careerPanel.GetComponent<SpringPanel>().target = new Vector3(_temp, 0, 0);
    }

    /// <summary>
    /// 右按钮被点击
    /// </summary>
    public void OnClickRightButton()
    {
        //开启弹簧效果

        careerPanel.GetComponent<SpringPanel>().enabled = true;
        // Moves one page right, with no bound of its own.
        float _temp = careerPanel.GetComponent<SpringPanel>().target.x;
        _temp -= 1280;
        careerPanel.GetComponent<SpringPanel>().target = new Vector3(_temp, 0, 0);

    }
}
