/*
 * Fills one slot in the part warehouse list from a ComponentData and handles its clicks.
 * SetComponentData draws the name, level, star count, a quality tint and a type icon.
 * OnClickSelect toggles a selection marker for unused parts. OnClick opens the shared sale panel
 * held by MainScreenPartHouseManager.instance and registers it with MainScreenTopButtonManager.
 * Start needs MainScreenPartHouseManager.instance already set, since it points this slot's
 * UIPlayTween at that panel.
 */
using UnityEngine;

public class MainScreenComponentHouseSlot : MonoBehaviour {
    public UISprite componentSlotTexture;
    public UILabel componentName;
    public UISprite[] starSprites;
    public UILabel componentLevel;

    public ComponentData componentData;
    /// <summary>
    /// 当前slot在零件仓库的那个类别里
    /// </summary>
    public int type;
    public bool isSelect;
    public UISprite selectSprite;
    private bool isUsed;
    public UISprite usedSprite;
    public UISprite bgSprite;
	// Use this for initialization
	void Start () {
        isSelect = false;
        selectSprite.gameObject.SetActive(isSelect);
        gameObject.GetComponent<UIPlayTween>().tweenTarget = MainScreenPartHouseManager.instance.saleObj;
    }
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Parts marked isUsed cannot be selected; clicks on them leave the marker as it is.
    /// </summary>
    public void OnClickSelect()
    {
        if (!componentData.isUsed)
        {
        isSelect = !isSelect;
        selectSprite.gameObject.SetActive(isSelect);
        }
    }
    public void SetComponentData(ComponentData _componentData)
    {
        componentData = _componentData;
        isUsed = componentData.isUsed;
        usedSprite.gameObject.SetActive(isUsed);
        componentName.text = componentData.componentName;
        componentLevel.text = "Lv." + componentData.componentStrongLevel.ToString();
        type = componentData.componentType;
        string startex = string.Empty;
        // Star levels 1 to 5 pick a background tint given as 0–255 channels divided by 255 into
        // Unity's 0–1 range, so (173, 255, 80) becomes about (0.68, 1, 0.31). Any other level
        // leaves the tint unchanged and gives the stars an empty sprite name.
        switch ((int)componentData.starLevel)
        {
            case 1:
                startex = "car_xuanche_xingxing";
                bgSprite.color = new Color(255, 255, 255, 255) / 255;
                break;
            case 2:
                startex = "car_xuanche_xingxing";
                bgSprite.color = new Color(173, 255, 80, 255) / 255;
                break;
            case 3:
                startex = "car_xuanche_xingxing";
                bgSprite.color = new Color(80, 197, 255, 255) / 255;
                break;
            case 4:
                startex = "car_xuanche_xingxing";
                bgSprite.color = new Color(223, 80, 255, 255) / 255;
                break;
            case 5:
                startex = "car_xuanche_xingxing";
                bgSprite.color = new Color(255, 174, 31, 255) / 255;
                break;
            default:
                break;
        }
        // Every star gets the same sprite, and the first starLevel of them are shown, so level 3
        // with five sprites shows indices 0 to 2.
        for (int i = 0; i < starSprites.Length; i++)
        {
            starSprites[i].spriteName = startex;
            if (i < componentData.starLevel)
            {
                starSprites[i].gameObject.SetActive(true);
            }
            else
            {
                starSprites[i].gameObject.SetActive(false);
            }
        }
        // Component types 0 to 3 map to four icons; other values keep the previous icon.
        switch (componentData.componentType)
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
            default:
                break;
        }
    }
    private void OnClick()
    {
        MainScreenPartHouseManager.instance.saleObj.SetActive(true);
        MainScreenRefitManager.instance.partHouseObj.SetActive(false);
        // Records the sale panel as panel 4 in the top button manager, where the equipped-slot
        // path uses index 3.
        MainScreenTopButtonManager.instance.panelNum = 4;
        MainScreenTopButtonManager.instance.panelObj[4] = MainScreenPartHouseManager.instance.saleObj;
        // Passes null as the second argument, where MainScreenEquipMentSlot passes its own
        // GameObject.
        MainScreenPartHouseManager.instance.saleObj.GetComponent<MainScreenSellSlot>().SetComponentData(componentData , null);
    }
}
