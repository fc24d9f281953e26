/*
 * Fills one reward cell from a numeric reward id, choosing the display by id range. Ids from
 * 300101 up are looked up as parts and ids from 200101 to 300100 as components; both show the item
 * icon with a sprite for their type and tint the background by star level. Any lower id hides the
 * item icon and shows the currency icon instead.
 */
using UnityEngine;

public class RewardSlot : MonoBehaviour {
    public UISprite rewardSprite;//设置的零件或者零件模块的奖励
    public UISprite rewardCoinDaimonSprite;//设置钻石或者金币
    public UISprite bgSprite;
    public UILabel rewardLabel;//奖品数量标签

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="rewardID"></param>
    public void SetRewardData(int rewardID)
    {
        // Ranges are checked from highest to lowest: 300105 takes the parts branch, 250000 takes
        // the components branch, and 100003 falls through to the currency branch.
        if (rewardID >= 300101)
        {
            rewardCoinDaimonSprite.gameObject.SetActive(false);
            rewardSprite.gameObject.SetActive(true);
            PartData part = PartData.getBasePartDataById(rewardID);
            // A part type outside 1 to 9 hits default and leaves spriteName unchanged, so a reused
            // slot keeps its previous icon.
            switch (part.partType)
            {
                case 1:
                    rewardSprite.spriteName = "car_gaizhuang_lingjian_tanhuang";
                    break;
                case 2:
                    rewardSprite.spriteName = "car_gaizhuang_lingjian_chilun";
                    break;
                case 3:
                    rewardSprite.spriteName = "car_gaizhuang_lingjian_xinpian";
                    break;
                case 4:
                    rewardSprite.spriteName = "car_gaizhuang1_tushi4";
                    break;
                case 5:
                    rewardSprite.spriteName = "car_gaizhuang1_tushi3";
                    break;
                case 6:
                    rewardSprite.spriteName = "car_gaizhuang_mokuai_yingqing";
                    break;
                case 7:
                    rewardSprite.spriteName = "car_gaizhuang_mokuai_chuandong";
                    break;
                case 8:
                    rewardSprite.spriteName = "car_gaizhuang_mokuai_luntai";
                    break;
                case 9:
                    rewardSprite.spriteName = "car_gaizhuang_mokuai_qiping";
                    break;
                default:
                    break;
            }
            // A star level outside 1 to 5 leaves the background colour as it was.
            switch (part.partStarLevel)
            {
                case 1:
                    // Color channels run from 0 to 1, so values written on a 0 to 255 scale are
                    // divided by 255 channel by channel; (173, 255, 80, 255) becomes about (0.68,
                    // 1, 0.31, 1).
                    bgSprite.color = new Color(255, 255, 255, 255) / 255;
                    break;
                case 2:
                    bgSprite.color = new Color(173, 255, 80, 255) / 255;
                    break;
                case 3:
                    bgSprite.color = new Color(80, 197, 255, 255) / 255;
                    break;
                case 4:
                    bgSprite.color = new Color(223, 80, 255, 255) / 255;
                    break;
                case 5:
                    bgSprite.color = new Color(255, 174, 31, 255) / 255;
                    break;
                default:
                    break;
            }
        }
        else if (rewardID >= 200101 && rewardID < 300101)
        {
            rewardCoinDaimonSprite.gameObject.SetActive(false);
            rewardSprite.gameObject.SetActive(true);
            // The component lookup uses the same id that is range-checked above; the parts and
            // components tables are never both consulted for one id.
            ComponentData comp = ComponentData.getBaseComponentDataById(rewardID);
            // Component types 0 to 3 have icons; any other type keeps whatever sprite the slot
            // already had.
            switch (comp.componentType)
            {
                case 0://石头，引擎
                    rewardSprite.spriteName = "car_gaizhuang_yinqing";
                    break;
                case 1://锁链，变速
                    rewardSprite.spriteName = "car_gaizhuang_biansu";
                    break;
                case 2://齿轮，轮胎
                    rewardSprite.spriteName = "car_gaizhuang_luntai";
                    break;
                case 3://火花
                    rewardSprite.spriteName = "car_gaizhuang_danqi";
                    break;
                default:
                    break;
            }
            // The int cast lets the switch use the same integer cases as the parts branch; any
            // fractional part would be dropped.
            switch ((int)comp.starLevel)
            {
                case 1:
                    bgSprite.color = new Color(255, 255, 255, 255) / 255;
                    break;
                case 2:
                    bgSprite.color = new Color(173, 255, 80, 255) / 255;
                    break;
                case 3:
                    bgSprite.color = new Color(80, 197, 255, 255) / 255;
                    break;
                case 4:
                    bgSprite.color = new Color(223, 80, 255, 255) / 255;
                    break;
                case 5:
                    bgSprite.color = new Color(255, 174, 31, 255) / 255;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // The currency branch is also taken for any id below 200101. Only 100002 and 100003
            // set a sprite, so other ids keep the currency sprite's current name.
            rewardCoinDaimonSprite.gameObject.SetActive(true);
            rewardSprite.gameObject.SetActive(false);
            if (rewardID == 100002)
            {
                rewardCoinDaimonSprite.spriteName = "car_xuanche_zuanshi";
            }
            else if (rewardID == 100003)
            {
                rewardCoinDaimonSprite.spriteName = "car_xuanche_jinbi";
            }
        }
    }
}
