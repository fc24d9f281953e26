/*
 * Shows the player's VIP tier, the progress toward the next tier, and each tier's bonuses and
 * reward packs, recomputing the tier from total recharge every time the panel is enabled. Awake
 * loads the tier table and the reward slot prefab. OnEnable clears old slots, finds and saves the
 * tier that the recharge total falls in, then fills the next-tier panel (skipped at the top tier)
 * and the current-tier panel. vipData and nextVipData are the state those fill methods read, so
 * OnEnable must set them before calling them.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class VipManager : MonoBehaviour {
    private VipData vipData;
    private VipData nextVipData;
    public UISlider vipSlider;
    public UILabel vipLevelLabel;
    public UISprite[] vipLevelSprites;
    public UISprite[] nextVipLevelSprites;
    public UILabel[] currentVipAddLabels;
    public UILabel[] nextVipAddLabels;
    public UIGrid currentVipPackGrid;
    public UIGrid nextVipPackGrid;
    private GameObject vipRewardPack;
    private GameObject vipRewardPackSlot;
    /// <summary>
    /// The list created here is replaced in Awake by the full tier table.
    /// </summary>
    private List<VipData> vipDataList = new List<VipData>();
    private UserHelper userHelper;

    void Awake()
    {
        // OnEnable relies on this table being in ascending totalMoney order: it treats the last
        // entry as the highest tier and compares each entry with the next one.
        vipDataList = VipData.getAllVipDataList();//初始化vip数据列表

        vipRewardPack = Resources.Load("Shop/VipPackSlot") as GameObject;//加载vipReward预设
           
        
    }

	/// <summary>
	/// Runs every time the panel is shown, so the tier display is rebuilt on each opening.
	/// </summary>
	void OnEnable () {
        //清空vipRewardPack
        for (int i = 0; i < currentVipPackGrid.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink during
            // the loop and every old slot is removed; they still exist beside the new slots until
            // then.
            Destroy(currentVipPackGrid.GetChild(i).gameObject);
        }
        for (int i = 0; i < nextVipPackGrid.transform.childCount; i++)
        {
            Destroy(nextVipPackGrid.GetChild(i).gameObject);
        }

        // The top bar's copy of the user, which a recharge raises and every save writes, is taken
        // on every enable so that a recharge made while the panel was hidden moves the tier.
        userHelper = MainScreenTopDataManager.instance.userHelper;
        // A recharge at or above the last tier's threshold gives the top tier. The next-tier panel
        // is not filled and nextVipData is not set; the label shows the localized highest-tier
        // message instead.
        if (userHelper.rechargeMoney >= vipDataList[vipDataList.Count - 1].totalMoney)//如果充值金额大于最高级别的vip levelMoney
        {
            userHelper.vipLevel = vipDataList[vipDataList.Count - 1].vipLevel;          //设置用户为最高级别vip
            ToolsUtil.userEvent("12", "vip_upgrade_count", userHelper.vipLevel.ToString(), "0");

            userHelper.saveUserMessage(false);
            vipData = vipDataList[vipDataList.Count - 1];
            vipLevelLabel.text = MyLocalization.getMessageByKey("VIPHIGHEST", Language.chinese);    //显示已经达到最高级别vip
        }
        else //不是最高级别的vip
        {
            for (int i = 0; i < vipDataList.Count; i++)
            {
                // Tier i matches when its threshold is at or below the recharge and the next
                // tier's threshold is above it. With thresholds 0, 100 and 500 and a recharge of
                // 250, i = 1 gives the current tier and i = 2 the next. On the last index, the
                // first test fails in this branch and && skips the i + 1 lookup, so the index
                // stays in range.
                if (userHelper.rechargeMoney >= vipDataList[i].totalMoney && userHelper.rechargeMoney < vipDataList[i + 1].totalMoney)//根据充值数量对比改变vip
                {
                    userHelper.vipLevel = vipDataList[i].vipLevel;//设置vip
                    userHelper.saveUserMessage(false);//储存玩家信息
                    vipData = vipDataList[i];                     //当前的Viplevel
                    nextVipData = vipDataList[i + 1];             //下一个级别的Viplevel
                }
            }
            // The next-tier panel is filled before the current one; both read the vipData chosen
            // above.
            SetNextVipMessage();
        }
        SetCurrentVipMessage();
	}

    /// <summary>
    /// Percentage bonuses are multiplied by 100 before formatting, so a rewardAdd of 0.05 is passed
    /// as 5; cardAdd and cardDouble are passed as they are.
    /// </summary>
    private void SetCurrentVipMessage()//设置初始时vip显示信息
    {
        //**************************设置当前vip***************************
        currentVipAddLabels[0].text = string.Format(MyLocalization.getMessageByKey("VIPREWARDADD", Language.chinese), vipData.rewardAdd * 100);
        currentVipAddLabels[1].text = string.Format(MyLocalization.getMessageByKey("VIPEXPADD", Language.chinese), vipData.expAdd * 100);
        currentVipAddLabels[2].text = string.Format(MyLocalization.getMessageByKey("VIPCARDNUMADD", Language.chinese), vipData.cardAdd);
        currentVipAddLabels[3].text = string.Format(MyLocalization.getMessageByKey("VIPCARDREWARDADD", Language.chinese), vipData.cardDouble);
        currentVipAddLabels[4].text = string.Format(MyLocalization.getMessageByKey("VIPSCOREADD", Language.chinese), vipData.scoreAdd * 100);
        // rewardTokenId and rewardNum are parallel arrays. The first 0 token ends the list, so
        // entries after it are never shown.
        for (int i = 0; i < vipData.rewardTokenId.Length; i++) //循环
        {
            if (vipData.rewardTokenId[i]!=0)
            {
                vipRewardPackSlot = Instantiate(vipRewardPack) as GameObject;
                vipRewardPackSlot.transform.parent = currentVipPackGrid.transform;
                vipRewardPackSlot.transform.localPosition = Vector3.zero;
                vipRewardPackSlot.transform.localScale = Vector3.one;
                // Handing the slot the parent scroll view lets a drag that starts on the slot
                // scroll the pack list.
                vipRewardPackSlot.GetComponent<UIDragScrollView>().scrollView = currentVipPackGrid.transform.parent.GetComponent<UIScrollView>();
                // Passing false marks these as the current tier's rewards, so the slot shows its
                // got marker.
                vipRewardPackSlot.GetComponent<VipRewardSlot>().SetVipRewardData(false, vipData.rewardTokenId[i], vipData.rewardNum[i]);
                currentVipPackGrid.enabled = true;
            }
            else
                break;
        }

        // Two-digit levels are split into two digit sprites: level 12 gives "car_vip_shu1" and
        // "car_vip_shu2", while level 7 shows only the first sprite, set to "car_vip_shu7".
        if (vipData.vipLevel / 10 >= 1)
        {
            vipLevelSprites[0].gameObject.SetActive(true);
            vipLevelSprites[1].gameObject.SetActive(true);
            vipLevelSprites[0].spriteName = "car_vip_shu" + vipData.vipLevel / 10;
            vipLevelSprites[1].spriteName = "car_vip_shu" + vipData.vipLevel % 10;
        }
        else
        {
            vipLevelSprites[0].gameObject.SetActive(true);
            vipLevelSprites[1].gameObject.SetActive(false);
            vipLevelSprites[0].spriteName = "car_vip_shu" + vipData.vipLevel;
        }
    }

    private void SetNextVipMessage()//设置vip显示信息
    {
        //***************************设置下一个vip信息*************************
        int differentMoney = nextVipData.totalMoney - userHelper.rechargeMoney;//计算须要充值的金额
        // The float casts avoid integer division, which would give 0 for a part-filled bar. With a
        // current threshold of 100, a recharge of 250 and a next gradeMoney of 400, the slider
        // reads 150 / 400 = 0.375.
        vipSlider.value =(float)(userHelper.rechargeMoney - vipData.totalMoney) / (float)(nextVipData.gradeMoney);//设置slider
        vipLevelLabel.text = string.Format(MyLocalization.getMessageByKey("MONEYTONEXTVIP", Language.chinese), differentMoney, nextVipData.vipLevel);//显示下一级vip
        if (nextVipData.vipLevel / 10 >= 1)
        {
            nextVipLevelSprites[0].gameObject.SetActive(true);
            nextVipLevelSprites[1].gameObject.SetActive(true);
            nextVipLevelSprites[0].spriteName = "car_vip_shu" + nextVipData.vipLevel / 10;
            nextVipLevelSprites[1].spriteName = "car_vip_shu" + nextVipData.vipLevel % 10;
        }
        else
        {
            nextVipLevelSprites[0].gameObject.SetActive(true);
            nextVipLevelSprites[1].gameObject.SetActive(false);
            nextVipLevelSprites[0].spriteName = "car_vip_shu" + nextVipData.vipLevel;
        }
        nextVipAddLabels[0].text = string.Format(MyLocalization.getMessageByKey("VIPREWARDADD", Language.chinese), nextVipData.rewardAdd * 100);
        nextVipAddLabels[1].text = string.Format(MyLocalization.getMessageByKey("VIPEXPADD", Language.chinese), nextVipData.expAdd * 100);
        nextVipAddLabels[2].text = string.Format(MyLocalization.getMessageByKey("VIPCARDNUMADD", Language.chinese), nextVipData.cardAdd);
        nextVipAddLabels[3].text = string.Format(MyLocalization.getMessageByKey("VIPCARDREWARDADD", Language.chinese), nextVipData.cardDouble);
        nextVipAddLabels[4].text = string.Format(MyLocalization.getMessageByKey("VIPSCOREADD", Language.chinese), nextVipData.scoreAdd * 100);
        for (int i = 0; i < nextVipData.rewardTokenId.Length; i++)   //添加下个vip的奖励
        {
            if (nextVipData.rewardTokenId[i] != 0)
            {
                vipRewardPackSlot = Instantiate(vipRewardPack) as GameObject;
                vipRewardPackSlot.transform.parent = nextVipPackGrid.transform;
                vipRewardPackSlot.transform.localPosition = Vector3.zero;
                vipRewardPackSlot.transform.localScale = Vector3.one;
                vipRewardPackSlot.GetComponent<UIDragScrollView>().scrollView = nextVipPackGrid.transform.parent.GetComponent<UIScrollView>();
                // Passing true hides the got marker, since the next tier's rewards are not yet
                // earned.
                vipRewardPackSlot.GetComponent<VipRewardSlot>().SetVipRewardData(true, nextVipData.rewardTokenId[i], nextVipData.rewardNum[i]);
                nextVipPackGrid.enabled = true;
            }
            else
                break;
        }
    }
}
