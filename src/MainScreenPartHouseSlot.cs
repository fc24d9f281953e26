/*
 * Shows one part in the part grid. SetPartData stores the PartData, copies its type, tints the
 * background and shows stars by star level, and picks an icon by part type. The selection toggle
 * flips isSelect, which the manager's batch sale reads, and a plain click opens the shared
 * GeneralButton prefab to sell this part.
 */
using UnityEngine;

public class MainScreenPartHouseSlot : MonoBehaviour {
	
	// 配件插槽背景
	public UISprite partSlotBgTexture;
	public UISprite partSlotTexture;
	
	public UILabel partName;
	public UISprite[] starSprites;
	public UILabel partLevel;
	
	[HideInInspector] public PartData partSlotData;
	/// <summary>
	/// Copied from partType in SetPartData.
	/// </summary>
	public int type = 0;
	
	/// <summary>
	/// Read by MainScreenPartHouseManager.OnClickBatchSale to choose which slots go into the sale
	/// list.
	/// </summary>
	[HideInInspector] public bool isSelect = false;
	public UISprite selectSprite;
	
	void Start () {
		// A new slot always starts unselected, with its marker hidden.
		isSelect = false;
		selectSprite.gameObject.SetActive(isSelect);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnClickSelect(){
		isSelect = !isSelect;
		selectSprite.gameObject.SetActive(isSelect);
	}
	
	// 配件插槽
	public void SetPartData(PartData _partData)
	{
		partSlotData = _partData;
		
		partName.text = partSlotData.partName;
		type = partSlotData.partType;
		
		// 设置星级
		string _partStarLevel = string.Empty;
		switch (partSlotData.partStarLevel)
		{
		case 1:
			_partStarLevel = "car_xuanche_xingxing";
			// The channels are given on a 0–255 scale and divided by 255 into Color's 0–1 range;
			// for example, (173,255,80) becomes about (0.68,1,0.31). A star level outside 1 to 5
			// leaves the sprite name empty and the colour unchanged.
			partSlotBgTexture.color = new Color(255, 255, 255, 255) / 255;
			break;
		case 2:
			_partStarLevel = "car_xuanche_xingxing";
			partSlotBgTexture.color = new Color(173, 255, 80, 255) / 255;
			break;
		case 3:
			_partStarLevel = "car_xuanche_xingxing";
			partSlotBgTexture.color = new Color(80, 197, 255, 255) / 255;
			break;
		case 4:
			_partStarLevel = "car_xuanche_xingxing";
			partSlotBgTexture.color = new Color(223, 80, 255, 255) / 255;
			break;
		case 5:
			_partStarLevel = "car_xuanche_xingxing";
			partSlotBgTexture.color = new Color(255, 174, 31, 255) / 255;
			break;
		}
		
		for (int i = 0 ; i < starSprites.Length; i++)
		{
			starSprites[i].spriteName = _partStarLevel;
			
			// Star i shows when i is below the level, so level 3 shows stars 0, 1 and 2.
			if (i < partSlotData.partStarLevel)
				starSprites[i].gameObject.SetActive(true);
			else
				starSprites[i].gameObject.SetActive(false);
		}
		
		
		//设置相片 partType
		switch (partSlotData.partType)
		{
			case 1:
				partSlotTexture.spriteName = "car_gaizhuang_lingjian_tanhuang";
				break;
			case 2:
				partSlotTexture.spriteName = "car_gaizhuang_lingjian_chilun";
				break;
			case 3:
				partSlotTexture.spriteName = "car_gaizhuang_lingjian_xinpian";
				break;
			case 4:
				partSlotTexture.spriteName = "car_gaizhuang_1_tuzhi4";
				break;
			case 5:
				partSlotTexture.spriteName = "car_gaizhuang_1_tuzhi3";
				break;
			case 6:
				partSlotTexture.spriteName = "car_gaizhuang_mokuai_yingqing";
				break;
			case 7:
				partSlotTexture.spriteName = "car_gaizhuang_mokuai_chuandong";
				break;
			case 8:
				partSlotTexture.spriteName = "car_gaizhuang_mokuai_luntai";
				break;
			case 9:
				partSlotTexture.spriteName = "car_gaizhuang_mokuai_qiping";
				break;	
		}
	}
	
	
	private void OnClick(){
		GameObject _getCardPrefab  = Instantiate(Resources.Load("GeneralObj/GeneralButton")) as GameObject;
		_getCardPrefab.transform.parent = GameObject.Find("UI Root").transform;
		_getCardPrefab.transform.localScale = Vector3.one;
		_getCardPrefab.transform.localPosition = Vector3.zero;
		
		// Hands both the part and this slot object to the general prefab.
		_getCardPrefab.GetComponent<GeneralManager>().SetSalePartData(partSlotData, this.gameObject);
	}
}
