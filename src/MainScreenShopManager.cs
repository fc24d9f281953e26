using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop panel: two tabs, coin goods (goodsType 100003, bought with diamonds) and diamond goods
/// (goodsType 100002, bought with money), each filling the grid with one ShopSlot per good.
/// </summary>
public class MainScreenShopManager : MonoBehaviour
{

	public UIToggle coinToggle;
	public UIToggle daimonToggle;
	public UIGrid shopGrid;

	private static GameObject _shopSlot = null;
	// The goods type on show, so the grid is only rebuilt when the tab changes.
	private int showGoodsType = 0;

	/// <summary>
	/// Opening the shop shows the tab that is selected.
	/// </summary>
	void OnEnable ()
	{
		if (daimonToggle.value) {
			OnClickDaimonButton ();
		} else {
			OnClickCoinButton ();
		}
	}

	public void OnClickCoinButton ()
	{
		ShowShopSlot (100003);
	}

	public void OnClickDaimonButton ()
	{
		ShowShopSlot (100002);
	}

	/// <summary>
	/// Lists the goods whose first goods type is _goodsType, in the shop's sort order. Each slot is
	/// named after its good, since the payment answers a slot by its name.
	/// </summary>
	private void ShowShopSlot (int _goodsType)
	{
		if (showGoodsType == _goodsType) {
			return;
		}
		showGoodsType = _goodsType;
		if (_shopSlot == null) {
			_shopSlot = Resources.Load ("MainScreenPrefabs/MainScreenShopPrefab/ShopSlot") as GameObject;
		}
		for (int i = 0; i < shopGrid.transform.childCount; i++) {
			Destroy (shopGrid.transform.GetChild (i).gameObject);
		}
		List<ShopData> shopDataList = ShopData.getAllShopDataList ();
		for (int i = 0; i < shopDataList.Count; i++) {
			if (shopDataList [i].goodsType [0] == _goodsType) {
				GameObject shopSlotClon = Instantiate (_shopSlot) as GameObject;
				shopSlotClon.transform.parent = shopGrid.transform;
				shopSlotClon.name = "shopSlot" + shopDataList [i].id;
				shopSlotClon.transform.localPosition = Vector3.zero;
				shopSlotClon.transform.localScale = Vector3.one;
				shopSlotClon.GetComponent<ShopSlot> ().SetShopData (shopDataList [i]);
			}
		}
		shopGrid.enabled = true;
	}
}
