/*
 * Shows one car as a selectable slot and reacts to its click. SetData must run first: it finds the
 * player's car whose carName matches the given name, fills the label, level badge, icon, lock and
 * star sprites, and keeps that car and the LevelEnsure panel for OnClick. Clicking a locked slot
 * starts a purchase in gold or diamonds. Clicking an unlocked one opens the level confirmation
 * panel and stores the car id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModeSelectCarSlot : MonoBehaviour {

	public static readonly string[] carNameString = { "HOTWHEELS", "BMWi8", "Vulcano", "Survolt", "Tuatara", "HanMaHX", "VIPERSRT_10", "Furai", "NOBLEM15", "LMP_F" };

	public UISprite carIcon;
	public UILabel	carName;
	public UISprite lockSprite;
	public UISprite[] starSprites;
	public UISprite	carLevel;

	string recommendCarName;

	GameObject obj;

	UserCarData userCarData;
	List<UserCarData> carDataList = new List<UserCarData>();

	LevelEnsure levelSure;
	int order = 0;

	// Use this for initialization
	void Start () {
		// The slot's tween plays on the shared level confirmation panel; this needs
		// GameModeSelectManager.instance, which that manager sets in its own Start.
		transform.GetComponent<UIPlayTween>().tweenTarget = GameModeSelectManager.instance.levelEnsureObj;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(string recommendCar,LevelEnsure _levelEnsure){
		levelSure = _levelEnsure;
		recommendCarName = recommendCar;
		carDataList = UserCarData.getUserCarDataList ();
		for(int i = 0; i < carDataList.Count; i++){
			if(recommendCar == carDataList[i].getCarDataMessage().carName){
				userCarData = carDataList [i];
				carName.text = userCarData.getCarDataMessage ().carShowName;
				carLevel.spriteName = "car_xuanche_dengji_" + userCarData.getCarDataMessage().carType;
				lockSprite.gameObject.SetActive (userCarData.isLocked);
				break;
			}
		}
		carIcon.spriteName = recommendCar + "1";
		for(int i = 0; i < 5; i++){
			// Shown stars are the floor of carStarLevel: 3.7 gives 3, so stars 0 to 2 are on and 3
			// to 4 off; five star sprites are required.
			if(i < Mathf.FloorToInt(userCarData.getCarDataMessage().carStarLevel)){
				starSprites [i].gameObject.SetActive (true);
			}else{
				starSprites [i].gameObject.SetActive (false);
			}
		}
	}

	public void OnClick(){
		// The lock sprite's active state, set from isLocked in SetData, decides between buying and
		// selecting.
		if(lockSprite.gameObject.activeSelf){
			if(userCarData.getCarDataMessage().buyTokenId == 100003){	//	金币购买
				if(MainScreenTopDataManager.instance.userHelper.goldNumber >= userCarData.getCarDataMessage().buyPrice){
					// With enough currency, the purchase prefab opens under UI Root at its origin,
					// and this car and this slot are handed to GeneralManager.
					obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
					obj.transform.parent = GameObject.Find ("UI Root").transform;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					obj.GetComponent<GeneralManager>().SetBuyCarData(userCarData,this.gameObject,1);
				}else{
					ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHCOIN",Language.chinese));
				}
			}else if(userCarData.getCarDataMessage().buyTokenId == 100002){	//	钻石购买
				if(MainScreenTopDataManager.instance.userHelper.diamondsNumber >= userCarData.getCarDataMessage().buyPrice){
					obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
					obj.transform.parent = GameObject.Find ("UI Root").transform;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					obj.GetComponent<GeneralManager>().SetBuyCarData(userCarData,this.gameObject,1);
				}else{
					ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese));
				}
			}
		}else{
			GameModeSelectManager.instance.levelEnsureObj.SetActive(true);
			GameModeSelectManager.instance.selectCarObj.SetActive(false);
			// Lowers the manager's ModeNum by one, which changes what its back button does on the
			// next press.
			GameModeSelectManager.instance.ModeNum --;
			levelSure.carName.text = this.carName.text;
			levelSure.carIcon.spriteName = recommendCarName + "1";
			// The chosen car is passed on through PlayerPrefs under CarId.
			PlayerPrefs.SetInt("CarId",userCarData.id);
		}
	}

}
