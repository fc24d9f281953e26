/*
 * Represents one level button on a chapter page. SetData stores the level's data and turns on a
 * single state overlay for the given mode. OnClickSlot opens the level-confirm screen through
 * GameModeSelectManager for an unlocked level, or spawns an unlock popup for a locked one. The
 * popup receives this slot's parent/name path and the method name PayResult. PayResult reads the
 * result code and, on "0", unlocks either this level or the whole chapter in the manager's static
 * lists, then refreshes every page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CareerDataSlot : MonoBehaviour
{
    public static CareerDataSlot instance;
    //保存关卡的跳转数据
    private LevelData _careerData;

    //store the chapter
    public int LevelChapter;

    //store the missionstate
    public int LevelState = 0;

    /// <summary>
    /// Expert counterpart of LevelState. CareerDataList reads it to draw the lock overlay and trail
    /// dots in expert mode.
    /// </summary>
    public int levelExpertState = 0;

    //lock图片
    public GameObject lockObj;
    //通关图片
    public GameObject passedObj;
    //进行中
    public GameObject passingObj;

    //Boss关卡
    public GameObject redBossObj;
    public GameObject blueBossObj;

    /// <summary>
    /// Assigned only in PayResult, to the manager's own list objects, so changes made here land in
    /// CareerDataManager's lists.
    /// </summary>
    List<LevelData> careerModeDataList = new List<LevelData>();
    List<LevelData> careerExpertDataList = new List<LevelData>();

    GameObject obj = null;

    //record the mode
    int mode = 0;

    //record bool
    bool isBoss = false;

    /// <summary>
    /// True when this slot's flat-list entry is locked in the current mode, which selects a
    /// chapter-wide unlock in PayResult.
    /// </summary>
    bool isChapter = false;
    // Use this for initialization
    public void OnEnable()
    {
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    //关闭所有关卡状态Obj
    private void CloseAllLevelStateObj()
    {
        // Each state branch calls this first, so only that branch's overlay stays visible.
        lockObj.SetActive(false);

        passedObj.SetActive(false);

        passingObj.SetActive(false);

        redBossObj.SetActive(false);

        blueBossObj.SetActive(false);
    }

    /// <summary>
    /// 对Slot传入数据
    /// </summary>
    public void SetData(int chapterNum, int _mode, LevelData Data)
    {
        _careerData = Data;

        mode = _mode;

        isBoss = _careerData.isBoss;

        LevelState = _careerData.LevelState;

        levelExpertState = _careerData.ExpertLevelState;

        LevelChapter = chapterNum;


        // Normal mode uses LevelState. An unlocked boss level shows the blue boss overlay in place
        // of the finished or in-progress one. Any state outside the three cases leaves the
        // overlays as they were.
        if (mode == 0)
        {
            if (isBoss && LevelState != (int)eLevelState.lockState)
            {
                CloseAllLevelStateObj();
                blueBossObj.SetActive(true);
            }
            else
            {
                switch (LevelState)
                {
                    case (int)eLevelState.lockState:
                        CloseAllLevelStateObj();
                        lockObj.SetActive(true);
                        break;
                    case (int)eLevelState.finish:
                        CloseAllLevelStateObj();
                        passedObj.SetActive(true);
                        break;
                    case (int)eLevelState.levelPassing:
                        CloseAllLevelStateObj();
                        passingObj.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
        }
        else if (mode == 1)
        {
            ToolsUtil.debugLog("levelExpertState =" + levelExpertState);
            // Expert mode uses levelExpertState and the red boss overlay.
            if (isBoss && levelExpertState != (int)eLevelState.lockState)
            {
                CloseAllLevelStateObj();
                redBossObj.SetActive(true);
            }
            else
            {
                switch (levelExpertState)
                {
                    case (int)eLevelState.lockState:
                        CloseAllLevelStateObj();
                        lockObj.SetActive(true);
                        break;
                    case (int)eLevelState.finish:
                        CloseAllLevelStateObj();
                        passedObj.SetActive(true);
                        break;
                    case (int)eLevelState.levelPassing:
                        CloseAllLevelStateObj();
                        passingObj.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
        }


    }

    /// <summary>
    /// DataSlot 被点击
    /// </summary>
    public void OnClickSlot()
    {
        if (mode == 0)
        {
            // Sets up the level-confirm screen: it stores the game mode in PlayerPrefs, hides the
            // career list and shows the confirm screen with this level's data.
            if (LevelState != (int)eLevelState.lockState)
            {
                PlayerPrefs.SetFloat("MapLevel", 1.0f);

                GameModeSelectManager.instance.ModeNum = 2;
                PlayerPrefs.SetInt("LEVEL_INFO", _careerData.GameMode);

                CareerDataManager.instance.careerListObj.SetActive(false);

                GameModeSelectManager.instance.levelEnsureObj.SetActive(true);

                GameModeSelectManager.instance.ModeNum = 2;
                // gameModeObjs records the career list as the screen under the confirm screen,
                // alongside ModeNum 2.
                GameModeSelectManager.instance.gameModeObjs[1] = GameModeSelectManager.instance.levelEnsureObj;
                GameModeSelectManager.instance.gameModeObjs[0] = CareerDataManager.instance.careerListObj;

                GameModeSelectManager.instance.levelEnsureObj.GetComponent<LevelEnsure>().SetEnsureData(mode, _careerData);
            }
            else
            {
                // Locked levels open a popup only when ToolsUtil.isPopup is set. The popup sits
                // centered under "UI Root" and gets this level, the mode, this slot's parent/name
                // path and the method name "PayResult".
                if (ToolsUtil.isPopup)
                {
                    obj = Instantiate(Resources.Load("GeneralObj/GeneralButton")) as GameObject;
                    obj.transform.parent = GameObject.Find("UI Root").transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<GeneralManager>().SetUnLockLevelData(_careerData, 0, mode, this.gameObject.transform.parent.name + "/" + this.gameObject.name, "PayResult");
                }
            }
        }
        else if (mode == 1)
        {
            // Same flow as normal mode, gated by the expert state instead.
            if (levelExpertState != (int)eLevelState.lockState)
            {
                PlayerPrefs.SetFloat("MapLevel", 1.0f);

                GameModeSelectManager.instance.ModeNum = 2;
                PlayerPrefs.SetInt("LEVEL_INFO", _careerData.GameMode);

                CareerDataManager.instance.careerListObj.SetActive(false);

                GameModeSelectManager.instance.levelEnsureObj.SetActive(true);

                GameModeSelectManager.instance.ModeNum = 2;
                GameModeSelectManager.instance.gameModeObjs[1] = GameModeSelectManager.instance.levelEnsureObj;
                GameModeSelectManager.instance.gameModeObjs[0] = CareerDataManager.instance.careerListObj;

                GameModeSelectManager.instance.levelEnsureObj.GetComponent<LevelEnsure>().SetEnsureData(mode, _careerData);
            }
            else
            {
                if (ToolsUtil.isPopup)
                {
                    obj = Instantiate(Resources.Load("GeneralObj/GeneralButton")) as GameObject;
                    obj.transform.parent = GameObject.Find("UI Root").transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<GeneralManager>().SetUnLockLevelData(_careerData, 0, mode, this.gameObject.transform.parent.name + "/" + this.gameObject.name, "PayResult");
                }
            }
        }
    }



    /// <summary>
    /// Takes a '|'-separated result code. The flat index is (LevelChapter - 1) * 6 + levelSmallNum
    /// - 1, so chapter 2, level 3 gives index 8. isChapter is decided from that entry before the
    /// code is read.
    /// </summary>
    public void PayResult(string _code)
    {
        careerModeDataList = CareerDataManager.careerModeDataList;
        careerExpertDataList = CareerDataManager.careerExpertDataList;

        switch (mode)
        {
            case 0:
                if (careerModeDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum - 1].LevelState != (int)eLevelState.lockState)
                {
                    isChapter = false;
                }
                else
                {
                    isChapter = true;
                }
                break;
            case 1:
                if (careerExpertDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum - 1].ExpertLevelState != (int)eLevelState.lockState)
                {
                    isChapter = false;
                }
                else
                {
                    isChapter = true;
                }
                break;
            default:
                break;
        }


        // Only a first field of "0" changes anything. Other fields are ignored, and other codes
        // leave all data untouched.
        string[] codeMessage = _code.Split(('|'));
        if (codeMessage[0].Equals("0"))
        {
            if (mode == 0)
            {
                if (isChapter)
                {
                    if (LevelChapter != 10)
                    {
                        // A chapter-wide unlock passes the first level of the next chapter, at
                        // index LevelChapter * 6 (12 for chapter 2). Chapter 10 has no next
                        // chapter, so it passes null.
                        LevelDataHelper.updateLevelChapterState(LevelChapter, careerModeDataList[LevelChapter * 6], mode, (int)eLevelState.finish);
                    }
                    else
                    {
                        LevelDataHelper.updateLevelChapterState(LevelChapter, null, mode, (int)eLevelState.finish);
                    }
                }
                else
                {
                    // Single-level unlock: the entry is marked finished and the following index
                    // becomes in progress, each saved with updateDataMessage. For example, index 8
                    // becomes finished and index 9 in progress.
                    careerModeDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum - 1].LevelState = (int)eLevelState.finish;
                    careerModeDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum - 1].updateDataMessage();

                    careerModeDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum].LevelState = (int)eLevelState.levelPassing;
                    careerModeDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum].updateDataMessage();
                }
            }
            else if (mode == 1)
            {
                if (isChapter)
                {
                    if (LevelChapter != 10)
                    {
                        LevelDataHelper.updateLevelChapterState(LevelChapter, careerExpertDataList[LevelChapter * 6], mode, (int)eLevelState.finish);
                    }
                    else
                    {
                        LevelDataHelper.updateLevelChapterState(LevelChapter, null, mode, (int)eLevelState.finish);
                    }
                }
                else
                {
                    careerExpertDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum - 1].ExpertLevelState = (int)eLevelState.finish;
                    careerExpertDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum - 1].updateDataMessage();

                    careerExpertDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum].ExpertLevelState = (int)eLevelState.levelPassing;
                    careerExpertDataList[(LevelChapter - 1) * 6 + _careerData.levelSmallNum].updateDataMessage();
                }
            }

            // Every page is activated before the reload. SetListData then has each page decide its
            // own visibility again.
            for (int i = 0; i < CareerDataManager.instance.careerGrid.transform.childCount; i++)
            {
                CareerDataManager.instance.careerGrid.transform.GetChild(i).gameObject.SetActive(true);
            }

            CareerDataManager.instance.SetAllLevelMessage();
        }
    }
}
