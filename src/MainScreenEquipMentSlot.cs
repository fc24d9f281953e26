/*
 * Shows one equipped-part slot on the car and routes clicks from it. updateShowComponentsMessage
 * switches between an empty placeholder (child 0) and a filled view (child 1), and draws the
 * level, star count, quality tint and type icon. SetCarUserEquipmentData records which equipment
 * position the slot stands for. OnClick either opens the shared sale panel for the equipped part
 * or, for an empty position, opens the part warehouse already filtered to the matching category.
 */
using UnityEngine;

public class MainScreenEquipMentSlot : MonoBehaviour {

    public UISprite textureSprite;
    public UISprite bgSprite;
    public UILabel strongLevelLabel;
    public UISprite[] starSprite;
    public ComponentData componentData;
    public int _componentInArrayIndex;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void updateShowComponentsMessage(ComponentData _componentData)
    {
        componentData = _componentData;
        // A null part shows the placeholder child and hides the detail child. The rest of this
        // method runs only for a real part, so the order of children in the prefab matters.
        if (componentData != null)
        {

        strongLevelLabel.text = "Lv." + componentData.componentStrongLevel.ToString();
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(1).gameObject.SetActive(true);
        string startex = string.Empty;
        Color startCol = new Color(255, 255, 255, 255) / 255;
        // Background and stars share one tint chosen by star levels 1 to 5, with channels given as
        // 0–255 and divided by 255. Any other level keeps the background and paints the stars
        // white.
        switch ((int)componentData.starLevel)
        {
            case 1:
                bgSprite.color = new Color(255, 255, 255, 255) / 255;
                startCol = new Color(255, 255, 255, 255) / 255;
                break;
            case 2:
                bgSprite.color = new Color(173, 255, 80, 255) / 255;
                startCol = new Color(173, 255, 80, 255) / 255;
                break;
            case 3:
                bgSprite.color = new Color(80, 197, 255, 255) / 255;
                startCol = new Color(80, 197, 255, 255) / 255;
                break;
            case 4:
                bgSprite.color = new Color(223, 80, 255, 255) / 255;
                startCol = new Color(223, 80, 255, 255) / 255;
                break;
            case 5:
                bgSprite.color = new Color(255, 174, 31, 255) / 255;
                startCol = new Color(255, 174, 31, 255) / 255;
                break;
            default:
                break;
        }
        // The first starLevel stars are shown and the rest are hidden.
        for (int i = 0; i < starSprite.Length; i++)
        {
            starSprite[i].color = startCol;
            if (i < componentData.starLevel)
            {
                starSprite[i].gameObject.SetActive(true);
            }
            else
            {
                starSprite[i].gameObject.SetActive(false);
            }
        }
        switch (componentData.componentType)
        {
            case 0:
                textureSprite.spriteName = "car_gaizhuang_yinqing";
                break;
            case 1:
                textureSprite.spriteName = "car_gaizhuang_biansu";
                break;
            case 2:
                textureSprite.spriteName = "car_gaizhuang_luntai";
                break;
            case 3:
                textureSprite.spriteName = "car_gaizhuang_danqi";
                break;
            default:
                break;
        }
    }
        else
        {
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// index must match the switch in OnClick, where 0 to 3 select the Engine, ChangeSpeed, Tire
    /// and Nitro toggles.
    /// </summary>
    public void SetCarUserEquipmentData(ComponentData _componentdata , int index)
    {
        _componentInArrayIndex = index ;
        componentData = _componentdata;
        updateShowComponentsMessage(componentData);
    }
    public void OnClick()
    {
        // With a part equipped, the sale panel is opened and recorded as panel 3. It is given this
        // GameObject as the source slot, and the strike button is enabled.
        if (componentData != null)
        {
            MainScreenPartHouseManager.instance.saleObj.SetActive(true);
            MainScreenTopButtonManager.instance.panelNum = 3;
            MainScreenTopButtonManager.instance.panelObj[3] = MainScreenPartHouseManager.instance.saleObj;

            gameObject.GetComponent<UIPlayTween>().enabled = true;
            gameObject.GetComponent<UIPlayTween>().tweenTarget = MainScreenPartHouseManager.instance.saleObj;
            MainScreenPartHouseManager.instance.saleObj.GetComponent<MainScreenSellSlot>().SetComponentData(componentData , gameObject);
            MainScreenPartHouseManager.instance.strikeButton.isEnabled = true;
        }
        else
        {
            gameObject.GetComponent<UIPlayTween>().enabled = true;
            // Each position first opens the warehouse and its component view, then selects that
            // position's category toggle. Positions outside 0 to 3 skip all three calls but still
            // reach TogglePosition.
            switch (_componentInArrayIndex)
            {
                case 0:
                    MainScreenRefitManager.instance.OnClickEquipmentPartHouseButton();
                    MainScreenPartHouseManager.instance.OnClickComponentButton();
                    MainScreenPartHouseManager.instance.OnClickEngineToggle();
                    break;
                case 1:
                    MainScreenRefitManager.instance.OnClickEquipmentPartHouseButton();
                    MainScreenPartHouseManager.instance.OnClickComponentButton();
                    MainScreenPartHouseManager.instance.ChangeSpeedToggle();
                    break;
                case 2:
                    MainScreenRefitManager.instance.OnClickEquipmentPartHouseButton();
                    MainScreenPartHouseManager.instance.OnClickComponentButton();
                    MainScreenPartHouseManager.instance.TireToggle();
                    break;
                case 3:
                    MainScreenRefitManager.instance.OnClickEquipmentPartHouseButton();
                    MainScreenPartHouseManager.instance.OnClickComponentButton();
                    MainScreenPartHouseManager.instance.NitroToggle();
                    break;
                default:
                    break;
            }
            MainScreenPartHouseManager.instance.TogglePosition(_componentInArrayIndex);
            // The tween target is switched to the warehouse panel only in this empty branch; the
            // filled branch points it at the sale panel.
            gameObject.GetComponent<UIPlayTween>().tweenTarget = MainScreenRefitManager.instance.partHouseObj;
        }
    }
}
