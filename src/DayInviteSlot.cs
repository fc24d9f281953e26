/*
 * Draws one invitation card from a LevelData and opens the level-confirm screen when clicked. It
 * records the coin-challenge screen beneath the confirm screen.
 */
using UnityEngine;

public class DayInviteSlot : MonoBehaviour
{
    //数据
    LevelData dayInviteData;

    //难度
    public UISprite[] canUseNum;

    //点击图片BG
    public UITexture bgTexture;

    //点击名字
    public UISprite nameSprite;
    //点击描述
    public UILabel descriptLabel;

    /// <summary>
    /// Indexed 0 to 2 for game modes 1 to 3.
    /// </summary>
    public Texture[] textures;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(LevelData _dayInviteData)
    {
        dayInviteData = _dayInviteData;

        for (int i = 0; i < canUseNum.Length; i++)
        {
            // The first canUseNum icons get the first sprite and the rest get the second. With
            // three icons and canUseNum 2, icons 0 and 1 get the first and icon 2 the second.
            if (i < dayInviteData.canUseNum)
            {
                canUseNum[i].spriteName = "car_xuanguan3_cishu0";
            }
            else
            {
                canUseNum[i].spriteName = "car_xuanguan3_cishu1";
            }
        }

        // Game modes 1 to 3 choose the background, name sprite and localized description. Any
        // other mode leaves the card's previous visuals.
        switch (dayInviteData.GameMode)
        {
            case 1:
                bgTexture.mainTexture = textures[0];
                nameSprite.spriteName = "car_xuanguan3_shangjiang";
                descriptLabel.text = MyLocalization.getMessageByKey("SHANGJINSAIDESCRIPT", Language.chinese);
                break;
            case 2:
                bgTexture.mainTexture = textures[1];
                nameSprite.spriteName = "car_xuanguan3_cheshang";
                descriptLabel.text = MyLocalization.getMessageByKey("GHOSTSAIDESCRIPT", Language.chinese);
                break;
            case 3:
                bgTexture.mainTexture = textures[2];
                nameSprite.spriteName = "car_xuanguan3_zhizaoshang";
                descriptLabel.text = MyLocalization.getMessageByKey("POLICESAIDESCRIPT", Language.chinese);
                break;
            default:
                break;
        }



    }

    public void OnClick()
    {
        // Stores a map value of 2.0 for this mode. The career slots store 1.0.
        PlayerPrefs.SetFloat("MapLevel", 2.0f);
        GameModeSelectManager.instance.ModeNum = 2;
        GameModeSelectManager.instance.CoinChallengeObj.SetActive(false);
        GameModeSelectManager.instance.levelEnsureObj.SetActive(true);

        // Records the confirm screen above the coin-challenge screen at depth 2.
        GameModeSelectManager.instance.gameModeObjs[1] = GameModeSelectManager.instance.levelEnsureObj;

        GameModeSelectManager.instance.gameModeObjs[0] = GameModeSelectManager.instance.CoinChallengeObj;

        GameModeSelectManager.instance.levelEnsureObj.GetComponent<LevelEnsure>().SetEnsureData(0, dayInviteData);
    }
}
