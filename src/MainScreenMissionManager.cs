/*
 * Builds the mission list for one tab at a time and keeps the tab badges up to date. OnEnable
 * reads all missions from MissionHelper, lights the badge of every tab holding a mission in state
 * 1, and reports new play minutes to MissionHelper. Start then fills the daily tab. Each tab click
 * clears the grid, rebuilds it for mission type 0, 1 or 2, and hides that tab's badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainScreenMissionManager : MonoBehaviour {
    private List<MissionData> missionDataList;
    private GameObject missionSlot;
    private GameObject missionSlotClon;
    public UIGrid missionGrid;

    public UISprite[] getRewardSprite;
    public UIToggle missionDayToggle;
    public UIToggle achievementToggle;
    public UIToggle activeToggle;
    private static int playMinutesCounted;

    void OnEnable()
    {
        missionDataList = MissionHelper.getMissionDataList();
        // Type 0 lights badge 0 and type 1 lights badge 1, while every other type shares badge 2.
        // Badges are switched on only here and switched off only by the tab clicks.
        for (int i = 0; i < missionDataList.Count; i++)
        {
            if (missionDataList[i].missionType == 0 && missionDataList[i].missionState == 1)
            {
                getRewardSprite[0].gameObject.SetActive(true);
            }
            else if (missionDataList[i].missionType == 1 && missionDataList[i].missionState == 1)
            {
                getRewardSprite[1].gameObject.SetActive(true);
            }
            else if (missionDataList[i].missionState == 1)
            {
                getRewardSprite[2].gameObject.SetActive(true);
            }
        }

        //传入进入过该level的数量，返回任务完成度
        int[] levelAttributes = new int[1];//totalTimes
        // Passes only the whole minutes of play since the start that were not passed before, so
        // each minute counts once (beginLoadingTime restarts with each race and free crate).
        int playMinutes = (int)(Time.realtimeSinceStartup / 60);
        // The static counter persists across instances. For example, at 185 seconds playMinutes is
        // 3; if 1 was counted before, 2 is passed and the counter becomes 3. levelAttributes is a
        // single 0 paired with that count.
        int[] levelAttributeCounts = new int[1] { playMinutes - playMinutesCounted };//levelTotalStartTimes
        playMinutesCounted = playMinutes;
        MissionHelper.UpdateMissionDataByMissionAttribute(levelAttributes, levelAttributeCounts);
    }
    void Start () {
        LoadMissionPrefab(0);
    }
    /// <summary>
    /// Missions of the requested type are added in three passes. First come those in neither the
    /// inComplete nor the completed state, in list order; then the inComplete ones; then the
    /// completed ones, which always end up last.
    /// </summary>
    private void LoadMissionPrefab(int _missionType)
    {
        missionDataList = MissionHelper.getMissionDataList();
        // The prefab is loaded once and kept in missionSlot for later rebuilds.
        if (missionSlot == null)
        {
            missionSlot = Resources.Load("MainScreenPrefabs/MainScreenMissionPrefab/MissionPrefab") as GameObject;
        }

        List<MissionData> completeRewardDataList = new List<MissionData>();
        List<MissionData> completedDataList = new List<MissionData>();

        for (int i = 0; i < missionDataList.Count; i++)
        {
            if (missionDataList[i].missionType == _missionType)
            {
                if (missionDataList[i].missionState == (int)MissionData.MissionState.inComplete)
                {
                    completeRewardDataList.Add(missionDataList[i]);
                }
                else if (missionDataList[i].missionState == (int)MissionData.MissionState.completed)
                {
                    completedDataList.Add(missionDataList[i]);
                }
                else
                {
                    missionSlotClon = Instantiate(missionSlot) as GameObject;
                    missionSlotClon.transform.parent = missionGrid.transform;
                    missionSlotClon.transform.localScale = Vector3.one;
                    missionSlotClon.transform.localPosition = Vector3.zero;
                    missionSlotClon.GetComponent<MainScreenMissionSlot>().SetData(missionDataList[i]);
                    missionGrid.enabled = true;
                }
            }
        }
        for (int i = 0; i < completeRewardDataList.Count; i++)
        {
            missionSlotClon = Instantiate(missionSlot) as GameObject;
            missionSlotClon.transform.parent = missionGrid.transform;
            missionSlotClon.transform.localScale = Vector3.one;
            missionSlotClon.transform.localPosition = Vector3.zero;
            missionSlotClon.GetComponent<MainScreenMissionSlot>().SetData(completeRewardDataList[i]);
            missionGrid.enabled = true;
        }
        for (int i = 0; i < completedDataList.Count; i++)
        {
            missionSlotClon = Instantiate(missionSlot) as GameObject;
            missionSlotClon.transform.parent = missionGrid.transform;
            missionSlotClon.transform.localScale = Vector3.one;
            missionSlotClon.transform.localPosition = Vector3.zero;
            missionSlotClon.GetComponent<MainScreenMissionSlot>().SetData(completedDataList[i]);
            missionGrid.enabled = true;
        }
    }
    void Update () {
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the loop sees a fixed childCount. The old
    /// rows are still children while LoadMissionPrefab adds new ones in the same call.
    /// </summary>
    private void DestroyAllMissionPrefab()
    {
        for (int i = 0; i < missionGrid.transform.childCount; i++)
        {
            Destroy(missionGrid.GetChild(i).gameObject);
        }
    }
    public void OnClickDayMission()
    {
        DestroyAllMissionPrefab();
        LoadMissionPrefab(0);
        getRewardSprite[0].gameObject.SetActive(false);
    }
    public void OnClickAchieveMission()
    {
        DestroyAllMissionPrefab();
        LoadMissionPrefab(1);
        getRewardSprite[1].gameObject.SetActive(false);

    }
    public void OnClickActiveMission()
    {
        DestroyAllMissionPrefab();
        LoadMissionPrefab(2);
        getRewardSprite[2].gameObject.SetActive(false);
    }
}
