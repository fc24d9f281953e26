/*
 * Sets up one VIP reward cell: it shows the got marker for the current tier's rewards, hides it
 * for the next tier's rewards, and picks the currency icon from the token id.
 */
using UnityEngine;

public class VipRewardSlot : MonoBehaviour {
    public UISprite rewardType;//type为创建的精灵
    public UISprite getedSprite;//type为创建的精灵
    private int tokenID;
   
        
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 设置vip奖励数据
    /// </summary>
    /// <param name="isNextVip"></param>
    /// <param name="_tokenID"></param>
    /// <param name="_num"></param>
    public void SetVipRewardData(bool isNextVip, int _tokenID, int _num)
    {
        tokenID = _tokenID;
        if (isNextVip)
        {
            getedSprite.gameObject.SetActive(false);
        }
        else
        {
            getedSprite.gameObject.SetActive(true);
        }
        // Tokens other than 100003 and 100002 hit default and keep whatever sprite rewardType
        // already has.
        switch (tokenID)
        {
            case 100003://金币
                rewardType.spriteName = "car_xuanche_jinbi";
                break;
            case 100002:
                rewardType.spriteName = "car_xuanche_zuanshi";
                break;
            default:
                
                break;
        }
    }
}
