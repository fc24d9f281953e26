/*
 * Shows one chapter page of career levels and switches it between normal and expert mode.
 * SetListData stores the two level lists and, on its first call, caches the page's child slots. It
 * then fills each slot with the current mode's levels for this chapter, decides whether the page
 * is visible, and calls SetData. The mode buttons refill the same cached slots from one list and
 * call SetData again. SetData sets the chapter lock overlay from the first slot and redraws the
 * dotted trail between consecutive unlocked slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CareerDataList : MonoBehaviour
{
    /// <summary>
    /// One-based chapter number of this page. It is matched against LevelData.LevelChapter and used
    /// to find this chapter's entries in the flat normal list, which holds six per chapter.
    /// </summary>
    public int ChapterNum;

    /// <summary>
    /// Holds the most recently instantiated trail dot, whichever of the two prefabs it came from.
    /// </summary>
    private GameObject whitePoint;

    public GameObject lockChapterObj;

    //所有关卡信息
    List<CareerDataSlot> careerDataList = new List<CareerDataSlot>();

    List<CareerDataList> chaptersObj = new List<CareerDataList>();

    //获取所有Slot
    List<GameObject> careerObj = new List<GameObject>();

    //存储所有普通关卡内容
    List<LevelData> careerModeDataList = new List<LevelData>();
    //存储精英模式下的理由关卡内容
    List<LevelData> careerExpertModeDataList = new List<LevelData>();
    //精英模式开关
    public UIToggle expertToggle;

    //记录玩家点击模式
    int mode = 0;
    //普通模式下 积分显示
    public GameObject normalPoint;
    //精英模式下 积分显示
    public GameObject expertPoint;
    //白色积分点
    GameObject _whitePoint;
    //黑色积分点
    GameObject _blackPoint;

    GameObject obj = null;
    /// <summary>
    /// 排列关卡信息
    /// </summary>
    public void SetListData(List<LevelData> _careerModeDataList, List<LevelData> _carreerExpertLevelDataList)
    {
        _whitePoint = Resources.Load("GameModeSelect/WhitePoint") as GameObject;
        _blackPoint = Resources.Load("GameModeSelect/BlackPoint") as GameObject;
        careerExpertModeDataList = _carreerExpertLevelDataList;
        careerModeDataList = _careerModeDataList;
        //得到所有普通关卡的Slot
        if (careerObj.Count == 0)
        {
            // Every child except the last four is treated as a level slot, in child order. The
            // list fills only while empty, so later calls keep the first set of slots.
            for (int i = 0; i < transform.childCount - 4; i++)
            {
                careerObj.Add(transform.GetChild(i).gameObject);
            }
        }
        // The slots show the list of the current mode (normal or expert).
        List<LevelData> modeDataList = mode == 1 ? careerExpertModeDataList : careerModeDataList;
        for (int i = 0; i < modeDataList.Count; i++)
        {
            if (modeDataList[i].LevelChapter == ChapterNum)
            {
                if (modeDataList[i].levelSmallNum < careerObj.Count)
                {
                    // levelSmallNum is used directly as the slot index, so a level with
                    // levelSmallNum 0 goes to the first child. Entries whose number is not below
                    // the slot count are skipped.
                    careerObj[modeDataList[i].levelSmallNum].GetComponent<CareerDataSlot>().SetData(ChapterNum, mode, modeDataList[i]);
                }
            }
        }

        // ChapterNum * 6 - 1 is the sixth normal level of this chapter, for example index 11 for
        // chapter 2. Finishing it enables the expert toggle, and nothing here disables it again.
        if (careerModeDataList[ChapterNum * 6 - 1].LevelState == (int)eLevelState.finish)
        {
            expertToggle.enabled = true;
        }
                //根据状态播放动画并设置关卡章解锁信息
        if (ChapterNum > 2)
        {
            // For chapter 3 or later with six slots, this checks the first level of the chapter
            // before this one: chapter 3 gives (3 - 2) * 6 = 6, the first level of chapter 2.
            // Chapters 1 and 2 are always shown.
            if (careerModeDataList[(ChapterNum - 2) * careerObj.Count].LevelState == (int)eLevelState.lockState)
            {
                // A hidden page skips SetData, so its lock overlay and trail dots are not redrawn.
                this.gameObject.SetActive(false);
            }
            else
            {
                this.gameObject.SetActive(true);
                SetData(careerObj);
            }
        }
        else
        {
            this.gameObject.SetActive(true);
            SetData(careerObj);
        }
    }
    /// <summary>
    /// 普通模式
    /// </summary>
    public void OnClickNormalModeButton()
    {
        // Requires an earlier SetListData call, which fills careerObj and the lists. With no
        // cached slots, SetData's read of the first slot throws.
        mode = 0;
        for (int i = 0; i < careerModeDataList.Count; i++)
        {
            if (careerModeDataList[i].LevelChapter == ChapterNum)
            {
                if (careerModeDataList[i].levelSmallNum < careerObj.Count)
                {
                    careerObj[careerModeDataList[i].levelSmallNum].GetComponent<CareerDataSlot>().SetData(ChapterNum, mode, careerModeDataList[i]);
                }
            }
        }
        SetData(careerObj);
    }
    /// <summary>
    /// 精英模式
    /// </summary>
    public void OnClickExpertModeButton()
    {
        // The same sixth-level check as the toggle. Without it, a localized notice is shown and
        // mode stays as it was.
        if (careerModeDataList[ChapterNum * 6 - 1].LevelState == (int)eLevelState.finish)
        {
            mode = 1;
            for (int i = 0; i < careerExpertModeDataList.Count; i++)
            {
                if (careerExpertModeDataList[i].LevelChapter == ChapterNum)
                {
                    if (careerExpertModeDataList[i].levelSmallNum < careerObj.Count)
                    {
                        careerObj[careerExpertModeDataList[i].levelSmallNum].GetComponent<CareerDataSlot>().SetData(ChapterNum, mode, careerExpertModeDataList[i]);
                    }
                }
            }
            SetData(careerObj);
        }
        else
        {
            GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("UNLOCKEXPERTMODE", Language.chinese), false);
        }
    }


    //设置关卡信息
    void SetData(List<GameObject> _careerDataSlot)
    {
        //设置关卡数据
        if (mode == 1)//精英关卡
        {
            // The chapter lock overlay follows only the first slot's state for the current mode.
            if (_careerDataSlot[0].GetComponent<CareerDataSlot>().levelExpertState == (int)eLevelState.lockState)
            {
                lockChapterObj.SetActive(true);
            }
            else
            {
                lockChapterObj.SetActive(false);
            }
        }
        else
        {
            if (_careerDataSlot[0].GetComponent<CareerDataSlot>().LevelState == (int)eLevelState.lockState)
            {
                lockChapterObj.SetActive(true);
            }
            else
            {
                lockChapterObj.SetActive(false);
            }
        }
        //根据状态播放动画并设置关卡章解锁信息
        //播放点动画
        Transform lastIncome = null;
        Transform index = null;

        // Only the active mode's dot container is shown and redrawn.
        if (mode == 1)//精英模式
        {
            normalPoint.SetActive(false);
            expertPoint.SetActive(true);
            // Clears the old dots. Unity's Destroy takes effect at the end of the frame, so
            // childCount and GetChild(i) stay stable while this loop runs.
            for (int i = 0; i < expertPoint.transform.childCount; i++)
            {
                Transform _child = expertPoint.transform.GetChild(i);
                if (_child != null)
                {
                    GameObject.Destroy(_child.gameObject);
                }
            }

            // Walks consecutive slot pairs from the first slot. It stops at the first pair whose
            // second slot is locked, so dots only join a continuous unlocked run. The last slot
            // ends the loop through the i + 1 bound.
            for (int i = 0; i < _careerDataSlot.Count; i++)
            {
                if (i + 1 < _careerDataSlot.Count)
                {
                    if (_careerDataSlot[i + 1].GetComponent<CareerDataSlot>().levelExpertState != (int)eLevelState.lockState)
                    {
                        lastIncome = careerObj[i + 1].transform;
                        index = careerObj[i].transform;
                        Vector3 pos1 = lastIncome.localPosition;
                        Vector3 pos2 = index.localPosition;

                        Vector3 direction = pos1 - pos2;
                        Vector3 temp = direction.normalized;
                        // Places dots every 30 units from slot i toward slot i + 1, at most nine,
                        // while at least 30 units remain. For slots 100 apart: j=1 is at 30 with
                        // 70 left, j=2 at 60 with 40 left, j=3 at 90 with 10 left, so it stops
                        // after two dots.
                        for (int j = 1; j < 10; j++)
                        {
                            Vector3 pos3 = temp * 30 * j + pos2;
                            if (Vector3.Magnitude(pos1 - pos3) >= 30)
                            {
                                // The dot's prefab is chosen by the target slot's expert state: in
                                // progress or finished.
                                if (_careerDataSlot[i + 1].GetComponent<CareerDataSlot>().levelExpertState == (int)eLevelState.levelPassing)
                                {
                                    whitePoint = GameObject.Instantiate(_whitePoint) as GameObject;
                                }
                                else if (_careerDataSlot[i + 1].GetComponent<CareerDataSlot>().levelExpertState == (int)eLevelState.finish)
                                {
                                    whitePoint = GameObject.Instantiate(_blackPoint) as GameObject;
                                }
                                // Positions come from the slots' local positions and are applied
                                // as local positions under the container.
                                whitePoint.transform.parent = expertPoint.transform;
                                whitePoint.transform.localScale = Vector3.one;
                                whitePoint.transform.localPosition = pos3;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else if (mode == 0)//普通模式
        {
            // Mirrors the expert branch, using LevelState and the normal container.
            normalPoint.SetActive(true);
            expertPoint.SetActive(false);
            for (int i = 0; i < normalPoint.transform.childCount; i++)
            {
                Transform _child = normalPoint.transform.GetChild(i);
                if (_child != null)
                {
                    GameObject.Destroy(_child.gameObject);
                }
            }

            for (int i = 0; i < _careerDataSlot.Count; i++)
            {
                if (i + 1 < _careerDataSlot.Count)
                {
                    if (_careerDataSlot[i + 1].GetComponent<CareerDataSlot>().LevelState != (int)eLevelState.lockState)
                    {
                        lastIncome = careerObj[i + 1].transform;
                        index = careerObj[i].transform;
                        Vector3 pos1 = lastIncome.localPosition;
                        Vector3 pos2 = index.localPosition;

                        Vector3 direction = pos1 - pos2;
                        Vector3 temp = direction.normalized;
                        for (int j = 1; j < 10; j++)
                        {
                            Vector3 pos3 = temp * 30 * j + pos2;
                            if (Vector3.Magnitude(pos1 - pos3) >= 30)
                            {
                                if (_careerDataSlot[i + 1].GetComponent<CareerDataSlot>().LevelState == (int)eLevelState.levelPassing)
                                {
                                    whitePoint = GameObject.Instantiate(_whitePoint) as GameObject;
                                }
                                else if (_careerDataSlot[i + 1].GetComponent<CareerDataSlot>().LevelState == (int)eLevelState.finish)
                                {
                                    whitePoint = GameObject.Instantiate(_blackPoint) as GameObject;
                                }
                                whitePoint.transform.parent = normalPoint.transform;
                                whitePoint.transform.localScale = Vector3.one;
                                whitePoint.transform.localPosition = pos3;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }
}
