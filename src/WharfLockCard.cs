/*
 * Shows the cards drawn when opening a container, one or ten at a time, and lets the player pay
 * for the same opening again. SetLockCardContainerData stores the container, sets the price icon
 * and label, and removes the cards of the previous opening. It then draws reward ids through
 * ToolsUtil.getArrayByPow and builds one card per id: a single card under forthObj, or a set under
 * the grid. OnClickBuyAgain reads the price back from the label, takes it from coins or diamonds
 * through the top bar, and reruns the setup with the stored container and count.
 */
using UnityEngine;

public class WharfLockCard : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static WharfLockCard instance;
    private GameObject luckCardobj;
    private GameObject luckCardobjClon;
    public UIGrid luckCardGrid;
    public GameObject forthObj;
    /// <summary>
    /// Reset to 0 on every setup, including each buy-again.
    /// </summary>
    public int turnCardNum;//已经翻完牌的张数
    public GameObject buttonObj;
    public UILabel priceLabel;
    public UISprite tokenSprite;
    private int openBoxNum;
    private ContainerData containerData;
	// Use this for initialization
	void Start () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 设置翻拍所需参数
    /// </summary>
    /// <param name="_containerData">容器数据</param>
    /// <param name="_openBoxNum">开箱类型，是1个开箱还是10个开箱</param>
    public void SetLockCardContainerData(ContainerData _containerData,int _openBoxNum)
    {
        containerData = _containerData;

        // Per the code's own comments, token 100003 is gold. Any other token gets the diamond
        // sprite and is paid from diamondsNumber in OnClickBuyAgain.
        if (containerData.containerPriceToken == 100003)//如果容器的价钱是金币
        {
            tokenSprite.spriteName = "car_xuanche_jinbi";
        }
        else
        {
            tokenSprite.spriteName = "car_xuanche_zuanshi";
        }

        turnCardNum = 0;//设置已经翻过的牌张数为0
        openBoxNum = _openBoxNum;
        //设置prefab
        luckCardobj = Resources.Load("Wharf/WharfLockCard") as GameObject;//获取
        //删除上一次加载的预设
        
        if (luckCardGrid.transform.childCount!=0)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop and every old grid card is removed; the new cards are added alongside them
            // until then.
            for (int i = 0; i < luckCardGrid.transform.childCount; i++)
            {
                Destroy(luckCardGrid.transform.GetChild(i).gameObject);
            }
        }
        // The single card is named exactly as the prefab, so this lookup finds the previous single
        // card. Ten-card clones get an index suffix and live in the grid, so the loop above
        // removes them instead.
        if (forthObj.transform.FindChild(luckCardobj.name)!=null)
        {
            Destroy(forthObj.transform.FindChild(luckCardobj.name).gameObject);
        }

        // Only counts of 1 and 10 build cards. Any other count clears the old cards and hides the
        // button, but it leaves the price label unchanged and adds nothing.
        if (_openBoxNum == 1)
        {
            priceLabel.text = _containerData.containerPrice.ToString();
            // One id is requested and only element 0 is used for the single card.
            int[] devanResId = ToolsUtil.getArrayByPow(_containerData.containerIds, _containerData.containerPows, 1, _containerData.containerRewardTotalNum);

            luckCardobjClon = Instantiate(luckCardobj) as GameObject;
            luckCardobjClon.transform.parent = forthObj.transform;
            luckCardobjClon.transform.localScale = Vector3.one;
            luckCardobjClon.transform.localPosition = Vector3.zero;
            luckCardobjClon.name = luckCardobj.name;
            luckCardobjClon.GetComponent<WharfLockCardSlot>().OnSetContainData(devanResId[0], 0, 1);
            // The single card sits under forthObj rather than in the scrolling grid, so its
            // drag-scroll component is turned off.
            luckCardobjClon.GetComponent<UIDragScrollView>().enabled = false;
        }
        else if (_openBoxNum == 10)
        {
            int[] devanResIdMore = ToolsUtil.getArrayByPow(_containerData.containerIds, _containerData.containerPows, 10, _containerData.containerRewardTotalNum);
            // One card is built for each id that is returned, and each card gets its index and the
            // total count.
            for (int i = 0; i < devanResIdMore.Length; i++)
            {
                luckCardobjClon = Instantiate(luckCardobj) as GameObject;
                luckCardobjClon.transform.parent = luckCardGrid.transform;
                luckCardobjClon.transform.localPosition = Vector3.zero;
                luckCardobjClon.transform.localScale = Vector3.one;
                luckCardobjClon.name = luckCardobj.name+i;
                luckCardobjClon.GetComponent<WharfLockCardSlot>().OnSetContainData(devanResIdMore[i], i, devanResIdMore.Length);
            }
            // The ten-card price comes from containerMorePrice, not containerPrice.
            priceLabel.text = _containerData.containerMorePrice.ToString();
            luckCardGrid.enabled = true;
        }
        buttonObj.SetActive(false);
    }

    /// <summary>
    /// 在开箱界面时，重复开箱位置
    /// </summary>
    public void OnClickBuyAgain()
    {
        if (containerData.containerPriceToken == 100003)//如果开箱花的是金币
        {
            // The price is parsed back from priceLabel, so the label must still hold the number
            // set during setup. With a label of "300", 250 gold shows the not-enough notice, while
            // 300 gold deducts 300 and draws again.
            if (MainScreenTopDataManager.instance.userHelper.goldNumber >= int.Parse(priceLabel.text))
            {
                MainScreenTopDataManager.instance.UpDateCoinLabel(-(int.Parse(priceLabel.text)));
                // Rerunning the setup with the stored container and count draws new ids, rebuilds
                // the cards and resets turnCardNum.
                SetLockCardContainerData(containerData, openBoxNum);
            }
            else
            {
                GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("NOENOUGHCOIN", Language.chinese), true);
            }
        }
        else
        {
            // Mirrors the gold branch for every other token, checking and deducting diamonds
            // instead.
            if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= int.Parse(priceLabel.text))
            {
                MainScreenTopDataManager.instance.UpDateDiamonLabel(-(int.Parse(priceLabel.text)));
                SetLockCardContainerData(containerData, openBoxNum);
            }
            else
            {
                GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("NOENOUGHDIAMON", Language.chinese), true);
            }
        }
    }
}
