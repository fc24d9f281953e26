/*
 * Shows one shop entry and runs its purchase. SetShopData must be called before OnClick or
 * PayResult, since both read the stored entry. OnClick opens a confirmation prefab handed this
 * entry and the name PayResult; PayResult parses the returned code and, on success, credits the
 * items through MainScreenTopDataManager.instance and adds the price to the user's recharge total.
 */
using UnityEngine;

public class ShopSlot : MonoBehaviour {
    private ShopData shopData;
    public UILabel price;
    private int[] goodsNum;
    public UILabel goodsNumLabel;
    public UILabel goodsName;
    public UISprite goodsTypeSprite;
    public UISprite goodsTokenIdType;
    public UILabel rmbLabel;
    public UISprite[] starSprite;
    private GameObject obj;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetShopData(ShopData _shopData) {
        shopData = _shopData;
        this.goodsNum = shopData.goodsNums;
        // Packages show only their name; single items get a price, tier icon, stars, amount and
        // name. Type 100003 is priced in diamonds and credits gold, 100002 shows its price in
        // hundredths next to rmbLabel and credits diamonds; other types get only amount and name.
        if (!shopData.isActivePackage) {
            if (shopData.goodsType[0] == 100003)
            {
				goodsTypeSprite.gameObject.SetActive(true);
				rmbLabel.gameObject.SetActive(false);
				goodsTokenIdType.spriteName = "car_xuanche_zuanshi";
				price.text = shopData.goodsPrice.ToString();
                // The icon tier follows the price: 50 and 100 use tier 0, 200 to 1000 tier 1, 5000
                // to 50000 tier 2, and 100000, 1000000 or any unlisted price tier 3.
                switch (shopData.goodsPrice)
                {
                    case 50:
						goodsTypeSprite.spriteName = "car_shangcheng_jin0";
                        break;
                    case 100:
						goodsTypeSprite.spriteName = "car_shangcheng_jin0";
                        break;
                    case 200:
						goodsTypeSprite.spriteName = "car_shangcheng_jin1";
                        break;
                    case 500:
						goodsTypeSprite.spriteName = "car_shangcheng_jin1";
                        break;
                    case 1000:
						goodsTypeSprite.spriteName = "car_shangcheng_jin1";
                        break;
                    case 5000:
						goodsTypeSprite.spriteName = "car_shangcheng_jin2";
                        break;
                    case 10000:
						goodsTypeSprite.spriteName = "car_shangcheng_jin2";
                        break;
                    case 50000:
						goodsTypeSprite.spriteName = "car_shangcheng_jin2";
                        break;
                    case 100000:
						goodsTypeSprite.spriteName = "car_shangcheng_jin3";
                        break;
					case 1000000:
						goodsTypeSprite.spriteName = "car_shangcheng_jin3";
                        break;
                    default:
						goodsTypeSprite.spriteName = "car_shangcheng_jin3";
                        break;
                }
                for (int j = 0; j < starSprite.Length; j++)
                {
                    starSprite[j].spriteName = "car_xuanche_xin1";
                }
            }
            else if (shopData.goodsType[0] == 100002)
            {
				goodsTokenIdType.gameObject.SetActive(false);
				rmbLabel.gameObject.SetActive(true);
                // Integer division drops any remainder: 600 shows as 6 and 1950 would show as 19.
                price.text = (shopData.goodsPrice / 100).ToString();
                // Tier by stored price: 200 and 600 use tier 0, 1000 tier 1, 1900 tier 2, anything
                // else tier 3.
                switch (shopData.goodsPrice)
                {
                    case 200:
						goodsTypeSprite.spriteName = "car_shangcheng_zuan0";
                        break;
                    case 600:
						goodsTypeSprite.spriteName = "car_shangcheng_zuan0";
                        break;
                    case 1000:
						goodsTypeSprite.spriteName = "car_shangcheng_zuan1";
                        break;
                    case 1900:
						goodsTypeSprite.spriteName = "car_shangcheng_zuan2";
                        break;
                    case 2900:
						goodsTypeSprite.spriteName = "car_shangcheng_zuan3";
                        break;
                    default:
						goodsTypeSprite.spriteName = "car_shangcheng_zuan3";
                        break;
                }
                for (int j = 0; j < starSprite.Length; j++)
                {
                    starSprite[j].spriteName = "car_xuanche_xin2";
                }
            }


            // Only the first amount is shown, so goodsNums must not be empty for single items.
            goodsNumLabel.text = "x" + goodsNum[0].ToString();
            goodsName.text = shopData.goodsName;
        }
        else {
            //gift
            goodsNumLabel.text = shopData.goodsName;
        }
    }
	public void OnClick(){
        // Only diamond-priced items check the balance here, against goodsPrice; nothing is shown
        // when ToolsUtil.isPopup is false.
        if (shopData.goodsType[0] == 100003)
        {
            if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= shopData.goodsPrice)
            {
                if (ToolsUtil.isPopup)
                {
                    obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
                    obj.transform.parent = GameObject.Find("UI Root").transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    // Passes this entry, this object's name and the handler name PayResult to the
                    // dialog.
                    obj.GetComponent<GeneralManager>().SetBuyShopData(shopData, this.gameObject.name, "PayResult");
                } 
            }
            else
            {
                if (ToolsUtil.isPopup)
                {
                    obj = Instantiate(Resources.Load("GeneralObj/GeneralNoticeFrame") as GameObject) as GameObject;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<GeneralNotice>().SetNoticeMessage(MyLocalization.getMessageByKey("NOENOUGHDIAMON", Language.chinese), true);
                }
            }  
        }
        else
        {
            if (ToolsUtil.isPopup)
            {
                obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
                obj.transform.parent = GameObject.Find("UI Root").transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.GetComponent<GeneralManager>().SetBuyShopData(shopData, this.gameObject.name, "PayResult");
            }
        }
	}

	public void PayResult(string _code){

		// The code is split on '|'; only a first field of exactly "0" counts as success, and any
		// other result just shows the failure toast.
		string [] msg = _code.Split ('|');

		if (msg [0].Equals ("0")) {

			if(!shopData.isActivePackage){
				if (shopData.goodsType [0] == 100003) {
					MainScreenTopDataManager.instance.UpDateCoinLabel (goodsNum[0]);
				} else if (shopData.goodsType [0] == 100002) {
					MainScreenTopDataManager.instance.UpDateDiamonLabel (goodsNum[0]);
				}
			}else{
				// Packages credit every goodsType entry with the goodsNums value at the same
				// index; types other than 100003 and 100002 are skipped.
				for(int i = 0; i < shopData.goodsType.Length; i++){
					if (shopData.goodsType [i] == 100003) {
						MainScreenTopDataManager.instance.UpDateCoinLabel (goodsNum[i]);
					} else if (shopData.goodsType [i] == 100002) {
						MainScreenTopDataManager.instance.UpDateDiamonLabel (goodsNum[i]);
					}
				}
			}
			ToolsUtil.pushToast(MyLocalization.getMessageByKey("PAYSUCCESS",Language.chinese));

            // The stored goodsPrice is added as-is after the credits have been saved, then the
            // record is saved again.
            MainScreenTopDataManager.instance.userHelper.rechargeMoney += shopData.goodsPrice;
            MainScreenTopDataManager.instance.userHelper.saveUserMessage(false);

		} else {
			ToolsUtil.pushToast(MyLocalization.getMessageByKey("PAYFAILED",Language.chinese));
		}
	}
}
