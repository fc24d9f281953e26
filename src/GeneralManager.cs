/*
 * Drives a shared confirmation dialog for selling a component or a part, jumping to a material's
 * level, buying a car, buying shop goods, adding a pack or unlocking career levels. One of the Set
 * methods or AddPack stores the pending action, raises a flag for its kind and writes a localized
 * prompt to descriptLabel. OnClickEnsureButton then tests the flags in a fixed else-if order, so
 * if several setters were called only the kind checked first acts. Both buttons destroy the
 * dialog's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralManager : MonoBehaviour
{
	private int saleNum;
	public UILabel descriptLabel;
	private bool isComponentData;
	private ComponentData componentData;
	private GameObject sellObj;
	private GameObject objGrid;
	private bool isMaterial;
	private int chapter;
	private int smallLevel;
	private bool isBuyCar;
	private UserCarData userCarData;
	private GameObject mainScreenSelectCar;
	private float buyCarPrice;
	private int type;
	private bool isSalePart;
	private PartData partData;
	private bool isShop;
	private ShopData shopData;
	private string className;
	private string method;
	private string key;
	private int money;
	private bool isAddPack;
	private GameObject loadingObj;
	private LevelData careerData;
	private int mode;
	private bool isChapter;
	private bool isUnlockLevel;
	private List<LevelData> careerModeDataList = new List<LevelData>();
	private List<LevelData> careerExpertDataList = new List<LevelData>();
	private GameObject obj;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetSaleComponentData(ComponentData _componentData,GameObject _sellObj)
	{
		componentData = _componentData;
		sellObj = _sellObj;
		isComponentData = true;
		saleNum = componentData.componentSalePrice;
		// Token id 100003 selects the coin prompt and any other token id gets the diamond prompt;
		// OnClickEnsureButton credits the same currency on confirm.
		if(componentData.componentSaleTokenID == 100003)
		{
			//coin
			descriptLabel.text = string.Format (MyLocalization.getMessageByKey("COINSALE",Language.chinese),saleNum);
		}
		else{
			descriptLabel.text = string.Format (MyLocalization.getMessageByKey("DAIMONSALE",Language.chinese),saleNum);
		}
	}

	public void SetSalePartData(PartData _partData,GameObject partSlot)
	{
		isSalePart = true;
		partData = _partData;
		sellObj = partSlot;
		// The slot's parent is kept because the slot itself is destroyed on confirm, and enabling
		// the UIGrid on that parent then lays out the remaining slots.
		objGrid = sellObj.transform.parent.gameObject;
		saleNum = partData.partSalePrice;
		descriptLabel.text = string.Format(MyLocalization.getMessageByKey("COINSALE",Language.chinese),saleNum);
	}

	public void SetMaterialData(PartData _partData,int _chapter,int _smallLevel)
	{
		isMaterial = true;
		partData = _partData;
		chapter = _chapter;
		smallLevel = _smallLevel;
		// The prompt names the level as chapter-level, e.g. chapter 2 and level 4 give "2-4".
		string str = chapter.ToString()+"-"+smallLevel.ToString();
		descriptLabel.text = string.Format(MyLocalization.getMessageByKey("ISGOTO",Language.chinese),str);
	}

	public void SetBuyCarData(UserCarData _userCarData, GameObject _mainScreenSelectCar,int _type)
	{
		isBuyCar = true;
		userCarData = _userCarData;
		type = _type;
		mainScreenSelectCar = _mainScreenSelectCar;
		// The price is read as a float and only cast to int when deducted on confirm, e.g. a price
		// of 1500 is spent as -1500.
		buyCarPrice = userCarData.getCarDataMessage().buyPrice;
		if(userCarData.getCarDataMessage().buyTokenId == 100003)
		{
			//coin
			descriptLabel.text = string.Format(MyLocalization.getMessageByKey("COINBUYCAR",Language.chinese),buyCarPrice);
		}
		else
		{
			descriptLabel.text = string.Format(MyLocalization.getMessageByKey("DAIMONBUYCAR",Language.chinese),buyCarPrice);
		}
	}

	public void SetBuyShopData(ShopData _shopData,string _className,string _method)
	{

		isShop = true;
		shopData = _shopData;
		className = _className;
		method = _method;
		// A package is bought with money like diamonds, its first goods being diamonds.
		if(shopData.goodsType.Length == 1 || shopData.isActivePackage)
		{
			// With several goods and no active package no prompt is written here, and the confirm
			// step does nothing for that case either.
			if(shopData.goodsType[0] == 100003)
			{
				//daimon
				descriptLabel.text = string.Format (MyLocalization.getMessageByKey("DAIMONBUYCOIN",Language.chinese),shopData.goodsPrice,shopData.goodsName);
			}
			else
			{
				// buy dai mon
				descriptLabel.text = string.Format (MyLocalization.getMessageByKey("RMBBUYDAIMON",Language.chinese), shopData.goodsPrice/100,shopData.goodsName);
			}
		}
	}

	/// <summary>
	/// Stores a pack purchase that the confirm step hands to ToolsUtil.Buy together with the
	/// className and method passed here.
	/// </summary>
	public void AddPack(string _key,int _money,string _className,string _method)
	{
		isAddPack = true;
		key = _key;
		money = _money;
		className = _className;
		method = _method;

		descriptLabel.text = string.Format(MyLocalization.getMessageByKey("ADDPACK",Language.chinese),money);
	}

	public void SetUnLockLevelData(LevelData _careerData,int _levelType,int _mode,string _className,string _method)
	{
		isUnlockLevel = true;
		careerData = _careerData;
		chapter = careerData.LevelChapter;
		mode  = _mode;
		className = _className;
		method = _method;

		// The lists are taken from CareerDataManager's static fields and replace the empty lists
		// these fields start with.
		careerModeDataList = CareerDataManager.careerModeDataList;
		careerExpertDataList = CareerDataManager.careerExpertDataList;

		// The index assumes six levels per chapter, both counted from 1, e.g. chapter 3 level 2
		// gives index 13. Mode 0 reads LevelState of careerModeDataList and mode 1 reads
		// ExpertLevelState of careerExpertDataList. A nonzero state offers the single-level price
		// and zero offers the chapter price. Other modes leave the label and isChapter untouched.
		switch (mode) {

		case 0:
			if(careerModeDataList[(chapter-1)*6+careerData.levelSmallNum-1].LevelState!=0){
				descriptLabel.text =string.Format (MyLocalization.getMessageByKey("UNLOCKNOWLEVEL",Language.chinese),5,"钻石");
				isChapter = false;
			}else{
				descriptLabel.text =string.Format (MyLocalization.getMessageByKey("UNLOCKCHAPTERLEVEL",Language.chinese),25,"钻石");
				isChapter = true;
			}
			break;

		case 1:
			if(careerExpertDataList[(chapter-1)*6+careerData.levelSmallNum-1].ExpertLevelState !=0){
				descriptLabel.text =string.Format (MyLocalization.getMessageByKey("UNLOCKNOWLEVEL",Language.chinese),2,"钻石");
				isChapter = false;
			}else{
				descriptLabel.text =string.Format (MyLocalization.getMessageByKey("UNLOCKCHAPTERLEVEL",Language.chinese),10,"钻石");
				isChapter = true;
			}
			break;
		}
	}

	public void OnClickEnsureButton()
	{
		// Each branch handles one kind of dialog, and the dialog is destroyed at the end whichever
		// branch ran and whether it succeeded.
		if(isComponentData)
		{
			// A component that is in use is not sold; the dialog still closes with no change.
			if(!componentData.isUsed)
			{
				componentData.deleteCompontMessage();
				MainScreenPartHouseManager.instance.isEquipmentHouse = false;
				if(componentData.componentSaleTokenID == 100003)
				{
					MainScreenTopDataManager.instance.UpDateCoinLabel(saleNum);
				}
				else
				{
					MainScreenTopDataManager.instance.UpDateDiamonLabel(saleNum);
				}
				// The sell slot is closed through its own close handler only after the data is
				// deleted and the currency credited.
				sellObj.GetComponent<MainScreenSellSlot>().OnClickCloseButton();
			}
		}else if(isMaterial)
		{
			// The chosen chapter and level are written to PlayerPrefs, with isSign set to 0,
			// before the level-select screen is opened.
			PlayerPrefs.SetInt("isSign",0);
			PlayerPrefs.SetInt("LevelChapter",chapter);
			PlayerPrefs.SetInt("SmallLevel",smallLevel);
			MainScreenObjManager.instance.selectCarObj.SetActive(false);
			MainScreenObjManager.instance.gameLevelSelectObj.SetActive(true);
			MainScreenObjManager.instance.carsObj.SetActive(false);
			GameModeSelectManager.instance.OnClickCareerButton();
		}else if(isBuyCar)
		{
			// The purchase is logged, the car unlocked and saved, and its id stored as CarId
			// before the screen and balance are updated.
			ToolsUtil.userEvent("6", "unlocked_car_count", userCarData.getCarDataMessage().id.ToString(), "0");
			userCarData.isLocked = false;
			userCarData.saveUserCarDataMessage();
			PlayerPrefs.SetInt("CarId",userCarData.id);
			// Type 0 expects the main car-select object, which is refreshed as a whole; any other
			// type expects a GameModeSelectCarSlot and only hides its lock sprite.
			if(type == 0)
			{
				mainScreenSelectCar.GetComponent<MainScreenSelectCar>().SetCarIsLock();
			}
			else
			{
				mainScreenSelectCar.GetComponent<GameModeSelectCarSlot>().lockSprite.gameObject.SetActive(false);
			}
			// Spends the same currency that the prompt in SetBuyCarData named.
			if(userCarData.getCarDataMessage().buyTokenId == 100003)
			{
				MainScreenTopDataManager.instance.UpDateCoinLabel(-(int)buyCarPrice);
			}
			else
			{
				MainScreenTopDataManager.instance.UpDateDiamonLabel(-(int)buyCarPrice);
			}
			MissionHelper.UpdateMissionDataByMissionAttribute(new int[]{9}, new int[]{1});
			ToolsUtil.pushToast(MyLocalization.getMessageByKey("BUYSUCCESS",Language.chinese));
		}
		else if(isSalePart){
			MainScreenTopDataManager.instance.UpDateCoinLabel(saleNum);
			PartData.deleteUserPartDataMessageById(partData.id);
			// Once the part record is deleted its slot object is destroyed, and the grid is
			// enabled so it lays out the slots that remain.
			Destroy(sellObj);
			objGrid.GetComponent<UIGrid>().enabled = true;
		}
		else if(isShop)
		{
			if(shopData.goodsType.Length == 1 || shopData.isActivePackage)
			{
				// Goods type 100002 hands the purchase to ToolsUtil.Buy with the goods key and
				// price, while type 100003 adds goodsNums[0] coins and takes goodsPrice diamonds
				// directly.
				if(shopData.goodsType[0] == 100002)
				{
					ToolsUtil.Buy(shopData.goodsKey, shopData.goodsPrice, className, method);
				}
				else if(shopData.goodsType[0] == 100003)
				{
					MainScreenTopDataManager.instance.UpDateCoinLabel(shopData.goodsNums[0]);
					MainScreenTopDataManager.instance.UpDateDiamonLabel(-shopData.goodsPrice);
				}
				// Only type 100002 purchases are logged, at the moment confirm is pressed, and
				// only for a goodsPrice of 200, 600, 1000, 2000 or 3000; any other price logs
				// nothing.
				if(shopData.goodsType[0] == 100002)
				{
					switch(shopData.goodsPrice)
					{
					case 200:
						// uFlag: 玩家购买200钻石次数
						ToolsUtil.userEvent("11", "buy_200_stone_count", "200Daimon", "0");
						break;
					case 600:
						// uFlag: 玩家购买600钻石次数
						ToolsUtil.userEvent("11", "buy_600_stone_count", "600Daimon", "0");
						break;
					case 1000:
						// uFlag: 玩家购买1000钻石次数
						ToolsUtil.userEvent("11", "buy_1000_stone_count", "1000Daimon", "0");
						break;
					case 2000:
						// uFlag: 玩家购买2000钻石次数
						ToolsUtil.userEvent("11", "buy_2000_stone_count", "2000Daimon", "0");
						break;
					case 3000:
						// uFlag: 玩家购买3000钻石次数
						ToolsUtil.userEvent("11", "buy_3000_stone_count", "3000Daimon", "0");
						break;
					}
				} 
			}
		}else if(isAddPack)
		{
			ToolsUtil.Buy(key,money,className,method);
		
		}else if(isUnlockLevel)
		{
			// The costs 25 and 5 (10 and 2 in expert mode) match the amounts shown by
			// SetUnLockLevelData. The message is broadcast before the diamonds are deducted.
			if(mode ==0)
			{
				if(isChapter)
				{
					if(MainScreenTopDataManager.instance.userHelper.diamondsNumber>=25)
					{
						// The receiver is found by GameObject name from className and is sent
						// method with the argument "0|".
						GameObject.Find(className).BroadcastMessage(method,"0"+"|");
						MainScreenTopDataManager.instance.UpDateDiamonLabel(-25);
					}else{
						//alert no enough buy diamon
						ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese));
					}
				}else{
					if(MainScreenTopDataManager.instance.userHelper.diamondsNumber>=5)
					{
						GameObject.Find(className).BroadcastMessage(method,"0"+"|");
						MainScreenTopDataManager.instance.UpDateDiamonLabel(-5);
					}else{
						//alert no enough buy diamon
						ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese));
					}
				}
			}else if(mode == 1)
			{
				// Expert mode uses one check for both prices, e.g. a chapter unlock needs at least
				// 10 diamonds and deducts 10.
				int price = isChapter ? 10 : 2;
				if(MainScreenTopDataManager.instance.userHelper.diamondsNumber>=price)
				{
					GameObject.Find(className).BroadcastMessage(method,"0"+"|");
					MainScreenTopDataManager.instance.UpDateDiamonLabel(-price);
				}else{
					//alert no enough buy diamon
					ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese));
				}
			}
		}
		// Runs after every branch, including one whose diamond check failed.
		Destroy(gameObject);
	}

	/// <summary>
	/// Closes the dialog without taking the stored action.
	/// </summary>
	public void OnCloseButton()
	{
		Destroy(gameObject);
	}
}
