/*
 * Fills one list slot with either a component or a part. A non-null component wins and shows its
 * name, its strengthen level as "Lv.", its stars and its type icon. Otherwise the part's name,
 * stars and type icon are shown and the level text is left empty.
 */
using UnityEngine;

public class MainScreenBatchSlot : MonoBehaviour {

	public UISprite componentSlotTexture;
	public UILabel componentName;
	public UISprite[] starSprites;
	public UILabel componentLevel;
	public ComponentData componentData;
	public PartData partData;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetComponentData(ComponentData _componentData ,PartData _partData)
	{
		// Both are stored as given, so either field may be null after this call.
		componentData = _componentData;
		partData = _partData;
		if(_componentData != null)
		{
			componentName.text = _componentData.componentName;
			componentLevel.text =  "Lv."+_componentData.componentStrongLevel.ToString();
			string spriteName = string.Empty;

			// Every star level from 1 to 5 picks the same sprite name; any other level leaves it
			// empty.
			switch((int)_componentData.starLevel)
			{
			case 1:
				spriteName = "car_xuanche_xingxing";
				break;
			case 2:
				spriteName ="car_xuanche_xingxing";
				break;
			case 3:
				spriteName = "car_xuanche_xingxing";
				break;
			case 4:
				spriteName ="car_xuanche_xingxing";
				break;
			case 5:
				spriteName = "car_xuanche_xingxing";
				break;
			}
			// Only the first starLevel sprites stay active, e.g. a star level of 3 with five
			// sprites shows three stars.
			for(int i = 0;i<starSprites.Length;i++)
			{
				starSprites[i].spriteName = spriteName;
				if(i<_componentData.starLevel)
				{
					starSprites[i].gameObject.SetActive(true);
				}else{
					starSprites[i].gameObject.SetActive(false);
				}
			}
			// A componentType outside 0 to 3 keeps whatever icon the slot showed before.
			switch(_componentData.componentType)
			{
			case 0:
				componentSlotTexture.spriteName = "car_gaizhuang_yinqing";
				break;
			case 1:
				componentSlotTexture.spriteName = "car_gaizhuang_biansu";
				break;
			case 2:
				componentSlotTexture.spriteName = "car_gaizhuang_luntai";
				break;
			case 3:
				componentSlotTexture.spriteName = "car_gaizhuang_danqi";
				break;
			}
		}else{
			// This branch reads _partData, so a part must be passed whenever the component is
			// null.
			componentName.text = _partData.partName;
			componentLevel.text =string .Empty;

			string spriteName =string .Empty;

			switch(_partData.partStarLevel)
			{
			case 1:
				spriteName = "car_xuanche_xingxing";
				break;
			case 2:
				spriteName ="car_xuanche_xingxing";
				break;
			case 3:
				spriteName = "car_xuanche_xingxing";
				break;
			case 4:
				spriteName ="car_xuanche_xingxing";
				break;
			case 5:
				spriteName = "car_xuanche_xingxing";
				break;
			}
			for(int i = 0;i<starSprites.Length;i++)
			{
				starSprites[i].spriteName = spriteName;
				if(i<_partData.partStarLevel)
				{
					starSprites[i].gameObject.SetActive(true);
				}else{
					starSprites[i].gameObject.SetActive(false);
				}
			}
			// Part types 1 to 9 choose an icon; any other type keeps the previous sprite.
			switch(_partData.partType)
			{
			case 1:
				componentSlotTexture.spriteName = "car_gaizhuang_lingjian_tanhuang";
				break;
			case 2:
				componentSlotTexture.spriteName = "car_gaizhuang_lingjian_chilun";
				break;
			case 3:
				componentSlotTexture.spriteName = "car_gaizhuang_lingjian_xinpian";
				break;
			case 4:
				componentSlotTexture.spriteName = "car_gaizhuang_1_tuzhi4";
				break;
			case 5:
				componentSlotTexture.spriteName = "car_gaizhuang_1_tuzhi3";
				break;
			case 6:
				componentSlotTexture.spriteName = "car_gaizhuang_mokuai_yingqing";
				break;
			case 7:
				componentSlotTexture.spriteName = "car_gaizhuang_mokuai_chuandong";
				break;
			case 8:
				componentSlotTexture.spriteName = "car_gaizhuang_mokuai_luntai";
				break;
			case 9:
				componentSlotTexture.spriteName = "car_gaizhuang_mokuai_qiping";
				break;
			}
		}
	}
}
