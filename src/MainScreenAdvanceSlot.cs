/*
 * Shows one upgrade material of a component: its icon, and how many of that part the player owns
 * against how many the upgrade consumes. A click opens the shared detail panel for that part.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainScreenAdvanceSlot : MonoBehaviour {

	public UISprite textureSprite;
	public UILabel numLabel;
	private ComponentData componentData;
	private PartData partData;
	private GameObject obj;
	private int listOrder;
	private List<PartData> partDataList = new List<PartData>();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetData(ComponentData _componentData , int order)
	{
		componentData = _componentData;
		partData = PartData.getBasePartDataById(componentData.componentLevelUpID[order]);
		int num = 0;
		int id = componentData.componentLevelUpID[order];
		partDataList = PartData.getAllUserPartDataList();
		// Counts owned parts whose baseId equals the material id, e.g. owning 3 of a material that
		// needs 5 shows "3/5".
		for(int i =0;i<partDataList.Count;i++)
		{
			if(partDataList[i].baseId == id)
			{
				num++;
			}
		}
		numLabel.text = num.ToString()+"/"+componentData.componentLevelUpConsume[order].ToString();
		// Part types 1 to 9 choose an icon; any other type keeps the sprite already on the slot.
		switch(partData.partType)
		{
		case 1:
			textureSprite.spriteName = "car_gaizhuang_lingjian_tanhuang";
			break;
		case 2:
			textureSprite.spriteName = "car_gaizhuang_lingjian_chilun";
			break;
		case 3:
			textureSprite.spriteName = "car_gaizhuang_lingjian_xinpian";
			break;
		case 4:
			textureSprite.spriteName = "car_gaizhuang_1_tuzhi4";
			break;
		case 5:
			textureSprite.spriteName = "car_gaizhuang_1_tuzhi3";
			break;
		case 6:
			textureSprite.spriteName = "car_gaizhuang_mokuai_yingqing";
			break;
		case 7:
			textureSprite.spriteName = "car_gaizhuang_mokuai_chuandong";
			break;
		case 8:
			textureSprite.spriteName = "car_gaizhuang_mokuai_luntai";
			break;
		case 9:
			textureSprite.spriteName = "car_gaizhuang_mokuai_qiping";
			break;
		}
	}
	public void OnClick()
	{
		MainScreenRefitManager.instance.blueTextureObj.SetActive(true);
		// The panel is recorded as entry 5 of MainScreenTopButtonManager's panel list before it is
		// filled with this slot's part.
		MainScreenTopButtonManager.instance.panelNum = 5;
		MainScreenTopButtonManager.instance.panelObj[5] = MainScreenRefitManager.instance.blueTextureObj;
		MainScreenRefitManager.instance.blueTextureObj.GetComponent<MainScreenMapTextureSlot>().SetTextureData( partData,string.Empty);
	}
}
