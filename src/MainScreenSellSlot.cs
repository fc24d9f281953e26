using UnityEngine;

/// <summary>
/// The sell panel of one component (MainScreenPartHouseManager.saleObj): its name and sale price,
/// and the sale confirm.
/// </summary>
public class MainScreenSellSlot : MonoBehaviour
{

	public UILabel componentName;
	public UILabel salePriceLabel;
	public UISprite saleTokenSprite;

	// The component shown, which the part house's strengthen, equip and forge buttons act on.
	[HideInInspector] public ComponentData componentData;
	// The equipment slot that opened this panel, or null when it was opened from the part house
	// list.
	private GameObject componentSlotObj;

	public void SetComponentData (ComponentData _componentData, GameObject _componentSlotObj)
	{
		componentData = _componentData;
		componentSlotObj = _componentSlotObj;
		MainScreenPartHouseManager.instance.strongButton.isEnabled = true;
		componentName.text = componentData.componentName;
		salePriceLabel.text = componentData.componentSalePrice.ToString ();
		if (componentData.componentSaleTokenID == 100003) {
			saleTokenSprite.spriteName = "car_xuanche_jinbi";
		} else {
			saleTokenSprite.spriteName = "car_xuanche_zuanshi";
		}
	}

	/// <summary>
	/// Opens the confirm popup; on confirm it sells the component and calls OnClickCloseButton.
	/// </summary>
	public void OnClickSaleButton ()
	{
		GameObject _getCardPrefab = Instantiate (Resources.Load ("GeneralObj/GeneralButton")) as GameObject;
		_getCardPrefab.transform.parent = GameObject.Find ("UI Root").transform;
		_getCardPrefab.transform.localScale = Vector3.one;
		_getCardPrefab.transform.localPosition = Vector3.zero;

		_getCardPrefab.GetComponent<GeneralManager> ().SetSaleComponentData (componentData, gameObject);
	}

	/// <summary>
	/// Closes this panel through the top bar, back to the panel that opened it. The part house
	/// list is shown again, so it is rebuilt if a component was sold.
	/// </summary>
	public void OnClickCloseButton ()
	{
		MainScreenTopButtonManager.instance.OnClickBackButton ();
		if (componentSlotObj == null) {
			MainScreenPartHouseManager.instance.ShowHouseSlot ();
		}
	}
}
