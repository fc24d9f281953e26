using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Upgrade panel: compares the component with the one it upgrades to and lists the required parts.
/// </summary>
public class MainScreenAdvanceManager : MonoBehaviour {

	public UISprite leftTextureSprite;
	public UISprite rightTextureSprite;

	//居然有两个星级显示。。。
	public UISprite[] leftStarSprites;
	public UISprite[] rightStarSprites;

	public UIGrid advanceGrid;

	private ComponentData componentData;
	private ComponentData nextComponentData;

	private MainScreenComponentHouseSlot mainScreenComponentHouseSlot;

	private List<ComponentData> baseComponentDataList = new List<ComponentData>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Both icons map componentType 0–3, with other types showing the danqi sprite. The first
	/// starLevel stars are shown and the rest hidden.
	/// </summary>
	public void SetComponentData(ComponentData _componentData)
	{
		componentData = _componentData;
		switch(_componentData.componentType)
		{
		case 0:leftTextureSprite.spriteName = "car_gaizhuang_yinqing";
			break;
		case 1:leftTextureSprite.spriteName = "car_gaizhuang_biansu";
			break;
		case 2:leftTextureSprite.spriteName = "car_gaizhuang_luntai";
			break;
		case 3:leftTextureSprite.spriteName = "car_gaizhuang_danqi";
			break;
		default:leftTextureSprite.spriteName = "car_gaizhuang_danqi";
			break;
		}
		for(int i =0;i<leftStarSprites.Length;i++)
		{
			if(i<_componentData.starLevel)
			{
				leftStarSprites[i].gameObject.SetActive(true);
			}else{
				leftStarSprites[i].gameObject.SetActive(false);
			}
		}

		nextComponentData = ComponentData.getUpComponentData(_componentData.componentGradeToId);

		// The upgraded data takes the owned component's id and its equipped flag, so it is saved
		// under that record and stays on the car.
		nextComponentData.id = _componentData .id;
		nextComponentData.isUsed = _componentData.isUsed;
		switch(nextComponentData.componentType)
		{
		case 0:rightTextureSprite.spriteName = "car_gaizhuang_yinqing";
			break;
		case 1:rightTextureSprite.spriteName = "car_gaizhuang_biansu";
			break;
		case 2:rightTextureSprite.spriteName = "car_gaizhuang_luntai";
			break;
		case 3:rightTextureSprite.spriteName = "car_gaizhuang_danqi";
			break;
		default:rightTextureSprite.spriteName = "car_gaizhuang_danqi";
			break;
		}

		for(int i =0;i<rightStarSprites.Length;i++)
		{
			if(i<nextComponentData.starLevel)
			{
				rightStarSprites[i].gameObject.SetActive(true);
			}else{
				rightStarSprites[i].gameObject.SetActive(false);
			}
		}
		

		// One material slot per componentLevelUpID entry, in place of the last opening's. The grid
		// is enabled afterwards so it lays them out.
		for(int i = 0;i<advanceGrid.transform.childCount;i++){
			Destroy(advanceGrid.transform.GetChild(i).gameObject);
		}
		for(int i = 0;i<_componentData.componentLevelUpID.Length;i++){
			GameObject go = Instantiate(Resources.Load ("MainScreenPrefabs/MainScreenAdvanceMaterialPrefab/AdvanceMaterialSlot") as GameObject) as GameObject;
			go.transform.parent = advanceGrid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.name = "AdvanceMaterialSlot"+i;
			go.GetComponent<UIPlayTween>().tweenTarget = MainScreenRefitManager.instance.blueTextureObj;
			go.GetComponent<MainScreenAdvanceSlot>().SetData(_componentData,i);
		}
		advanceGrid.enabled = true;
	}



	/// <summary>
	/// Counts owned part rows whose baseId matches; each row counts as one.
	/// </summary>
	private int GetPartNum(int id)
	{
		int num= 0;
		List<PartData> listPD = PartData.getAllUserPartDataList();
		for(int i = 0 ; i < listPD.Count ; i ++){
			if(id == listPD[i].baseId){
				num += 1;
			}
		}
		return num;
	}

	public void OnClickAdvanceButton()
	{

		// Exactly five requirements are checked, indices 0–4, so both arrays need at least five
		// entries. Each check reloads the full part list.
		if(GetPartNum(componentData.componentLevelUpID[0]) >= componentData.componentLevelUpConsume[0] && GetPartNum(componentData.componentLevelUpID[1]) >= componentData.componentLevelUpConsume[1] && GetPartNum(componentData.componentLevelUpID[2])>= componentData.componentLevelUpConsume[2] && GetPartNum(componentData.componentLevelUpID[3]) >= componentData.componentLevelUpConsume[3] && GetPartNum(componentData.componentLevelUpID[4]) >= componentData.componentLevelUpConsume[4] )
		{
			gameObject.SetActive(false);
			MainScreenPartHouseManager.instance.advanceButton.enabled = false;
			// On success the panel and button are disabled, the first componentLevelUpConsume
			// parts of each material are taken, then the upgraded data is saved.
			List<int> partIds = new List<int>();
			for(int i = 0;i<componentData.componentLevelUpID.Length;i++){
				List<PartData> userParts = PartData.getAllUserPartDataByBaseId(componentData.componentLevelUpID[i]);
				for(int j = 0;j<componentData.componentLevelUpConsume[i];j++){
					partIds.Add(userParts[j].id);
				}
			}
			PartData.deleteUserPartDataMessageByIds(partIds.ToArray());
			componentData = nextComponentData;
			componentData.updataComponentMessage(componentData);
			// The garage and the part house show the upgraded component; the sale panel of the old
			// one closes.
			MainScreenPartHouseManager.instance.UpdateEquipment();
			MainScreenPartHouseManager.instance.saleObj.GetComponent<MainScreenSellSlot>().OnClickCloseButton();
		}else{

			GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("MATERIALNOENOUGH",Language.chinese),false);
		}
	}
}
