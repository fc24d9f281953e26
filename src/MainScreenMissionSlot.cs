/*
 * Draws one mission row from a MissionData and handles its reward claim. SetData stores the
 * mission and redraws the description, progress bar, state marker and reward digits.
 * OnClickGetMissionButton logs an analytics event and pays the cached coin and diamond amounts
 * through MainScreenTopDataManager. It then marks the mission completed via MissionHelper and
 * redraws when a follow-up mission exists.
 */
using UnityEngine;

public class MainScreenMissionSlot : MonoBehaviour {
    public static MainScreenMissionSlot instance;

    public UILabel missionDescript;
    private MissionData missionData;

    private int missionState;
    public GameObject[] missionStateSprites;

    public UISprite[] rewardTypeSprites;
    public UISprite[] rewardCoinNumSprites;
    public UISprite[] rewardDiamonNumSprites;
    private int coinNum;
    private int diamonNum;

    //进度条相关参数
    private int _missionTotalLength;
    private int _getMissionLength;
    public UILabel missionLengthLabel;
    public UISprite missionCurrentSprite;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetData(MissionData _missiongData)
    {
        missionData = _missiongData;
        SetMissionSlotMessage();
    }
    private void SetMissionSlotMessage()
    {
        // Replace swaps every lowercase x in the text for targetNum.
        string _missionDescript = missionData.missionDescript.Replace("x", missionData.targetNum.ToString());
        missionDescript.text = _missionDescript;
        missionState = missionData.missionState;
        _missionTotalLength = missionData.missionTotalLength;
        _getMissionLength = missionData.getMissionLength;
        missionLengthLabel.text = missionData.currentTargetNum.ToString() + "/" + missionData.targetNum.ToString();
        if (missionData.currentTargetNum != 0)
        {
            missionCurrentSprite.gameObject.SetActive(true);
            // Bar width is 226 scaled by progress with integer division, so 3 of 10 gives 678 / 10
            // = 67 pixels at height 38. A targetNum of 0 with nonzero progress throws
            // DivideByZeroException.
            missionCurrentSprite.SetDimensions(226 * missionData.currentTargetNum / missionData.targetNum, 38);
        }
        else
        {
            missionCurrentSprite.gameObject.SetActive(false);
        }
        // All state markers are hidden first, so only the one for the current state shows; any
        // other state value leaves none shown.
        MissionStateSpriteEnabled();
        switch (missionState)
        {
            case (int)MissionData.MissionState.inComplete:
                missionStateSprites[0].SetActive(true);
                break;
            case (int)MissionData.MissionState.complete:
                missionStateSprites[1].SetActive(true);
                break;
            case (int)MissionData.MissionState.completed:
                missionStateSprites[2].SetActive(true);
                break;
            default:
                break;
        }

        int[] rewardType = missionData.rewardType;
        int[] rewardNum = missionData.rewardNum;
        // Coins are always read from rewardNum[0] and diamonds from rewardNum[1], so the array
        // needs at least two entries whatever rewardType holds.
        coinNum = rewardNum[0];
        diamonNum = rewardNum[1];

        for (int i = 0; i < rewardType.Length; i++)
        {
            // Reward type 2 hides its icon and moves the other icon to y = 0. For other types the
            // amount is split into decimal digits, each drawn with a digit sprite, and coin or
            // diamond sprites past the digit count are hidden; 150 shows three sprites. Types
            // other than coins and diamonds show the icon without digits.
            if (rewardType[i] != 2)
            {
                rewardTypeSprites[i].gameObject.SetActive(true);
                int num = rewardNum[i];
                char[] n = num.ToString().ToCharArray();
                for (int j = 0; j < n.Length; j++)
                {
                    if (rewardType[i] == (int)PropsData.PropDataType.Coins)
                    {
                        if (n.Length < rewardCoinNumSprites.Length)
                        {
                            for (int k = n.Length; k < rewardCoinNumSprites.Length; k++)
                            {
                                rewardCoinNumSprites[k].gameObject.SetActive(false);
                            }
                        }
                        rewardCoinNumSprites[j].spriteName = "car_tanchuang_shu" + n[j];   
                        rewardCoinNumSprites[j].gameObject.SetActive(true);
                    }
                    else if (rewardType[i] == (int)PropsData.PropDataType.Diamon)
                    {
                        if (n.Length < rewardDiamonNumSprites.Length)
                        {
                            for (int k = n.Length; k < rewardDiamonNumSprites.Length; k++)
                            {
                                rewardDiamonNumSprites[k].gameObject.SetActive(false);
                            }
                        }
                        rewardDiamonNumSprites[j].spriteName = "car_tanchuang_shu" + n[j];
                        rewardDiamonNumSprites[j].gameObject.SetActive(true);
                    } 
                }
            }
            else
            {
                rewardTypeSprites[i].gameObject.SetActive(false);
                if (i == 0)
                {
                    Vector3 tempPos = rewardTypeSprites[1].gameObject.transform.localPosition;
                    rewardTypeSprites[1].gameObject.transform.localPosition = new Vector3(tempPos.x, 0, tempPos.z);
                }
                else
                {
                    Vector3 tempPos = rewardTypeSprites[0].gameObject.transform.localPosition;
                    rewardTypeSprites[0].gameObject.transform.localPosition = new Vector3(tempPos.x, 0, tempPos.z);
                }
            }
        }
    }
    private void MissionStateSpriteEnabled()
    {
        for (int i = 0; i < missionStateSprites.Length; i++)
        {
            missionStateSprites[i].SetActive(false);
        }
    }
    public void OnClickGetMissionButton()
    {
        // The event name follows the mission type and carries the mission id; unknown types send
        // nothing.
        switch (missionData.missionType)
        {
            case (int)MissionData.MissionType.daliy:
                ToolsUtil.userEvent("9", "complete_daily_mission_count", missionData.id.ToString(), "0");
                break;
            case (int)MissionData.MissionType.achieve:
                ToolsUtil.userEvent("9", "complete_achievement_count", missionData.id.ToString(), "0");
                break;
            case (int)MissionData.MissionType.active:
                ToolsUtil.userEvent("9", "complete_activity_count", missionData.id.ToString(), "0");
                break;
            default:
                break;
        }
        // The rewards are paid before the slot redraws with the next mission, so they belong to
        // the mission just claimed.
        MainScreenTopDataManager.instance.UpDateCoinLabel(coinNum);
        MainScreenTopDataManager.instance.UpDateDiamonLabel(diamonNum);
        // A mission with no follow-up (nextMissionId 0) stays in the row and only switches its
        // marker from complete to completed before saving.
        if (missionData.nextMissionId == 0)
        {
            missionStateSprites[1].SetActive(false);
            missionStateSprites[2].SetActive(true);
            missionData.missionState = (int)MissionData.MissionState.completed;
            missionData = MissionHelper.updateMissionData(missionData);
        }
        else
        {
            // With a follow-up, the row is redrawn from whatever updateMissionData returns.
            missionData.missionState = (int)MissionData.MissionState.completed;
            missionData = MissionHelper.updateMissionData(missionData);
            SetData(missionData);
        }
    }
}
