/*
 * Fills the invitation grid from level type 1, creating one slot per level and linking each slot's
 * tween to the difficulty panel. SetDayInvitedData stores the chosen level, and
 * OnClickDifficultButton opens the confirm screen for it at screen depth 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class DayInviteDataManager : MonoBehaviour
{

    public static DayInviteDataManager instance;

    public GameObject DayInviteListObj;

    public GameObject DayInviteDifficultObj;

    public List<LevelData> DayInviteModeDataList = new List<LevelData>();

    LevelData dayInviteLevelData;

    /// <summary>
    /// Passed as the type argument to getLevelDataList.
    /// </summary>
    int dayInviteType = 1;

    GameObject dayInviteObj;
    GameObject dayInviteObjClon;

    //Grid
    public UIGrid dayInviteGrid;
    // Use this for initialization
    void Start()
    {
        instance = this;


        dayInviteObj = Resources.Load("GameModeSelect/YaoQingSaiSlot") as GameObject;

        DayInviteModeDataList = LevelDataHelper.getLevelDataList(dayInviteType, "基础关卡");

        for (int i = 0; i < DayInviteModeDataList.Count; i++)
        {
            dayInviteObjClon = Instantiate(dayInviteObj) as GameObject;
            dayInviteObjClon.transform.parent = dayInviteGrid.transform;
            dayInviteObjClon.transform.localScale = Vector3.one;
            dayInviteObjClon.transform.localPosition = Vector3.zero;

            // Each slot gets its level data, and its tween targets the shared difficulty panel.
            dayInviteObjClon.GetComponent<DayInviteSlot>().SetData(DayInviteModeDataList[i]);

            dayInviteObjClon.GetComponent<UIPlayTween>().tweenTarget = DayInviteDifficultObj;


        }
        dayInviteGrid.enabled = true;

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetDayInvitedData(LevelData _dayInviteLevelData)
    {
        dayInviteLevelData = _dayInviteLevelData;
    }


    public void OnClickDifficultButton()
    {
        // Uses whatever SetDayInvitedData stored last, so it must be called first. Otherwise the
        // level passed is null.
        GameModeSelectManager.instance.levelEnsureObj.SetActive(true);

        GameModeSelectManager.instance.ModeNum = 3;

        GameModeSelectManager.instance.gameModeObjs[2] = GameModeSelectManager.instance.levelEnsureObj;
        GameModeSelectManager.instance.levelEnsureObj.GetComponent<LevelEnsure>().SetEnsureData(0, dayInviteLevelData);

    }

    public void OnClickBackButton()
    {
        // Only reactivates the list. This method does not hide the difficulty panel.
        DayInviteListObj.SetActive(true);

    }
}
