using UnityEngine;

/// <summary>
/// The main screen's top-left button: the car port (opens the refit panel for the car on show) or,
/// once a panel is open, back. Panels are a stack: panelNum is the depth of the panel on top and
/// panelObj[n] the panel shown at depth n (0 is the main screen). Scripts that open a panel set
/// panelNum and panelObj themselves.
/// </summary>
public class MainScreenTopButtonManager : MonoBehaviour
{

	public static MainScreenTopButtonManager instance;

	public int panelNum = 0;
	public GameObject[] panelObj;

	public UIButton MainScreenCarPortButton;
	public UISprite carPortSprite;
	public UISprite backSprite;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// While a panel or the shop is open the button goes back; otherwise it opens the refit panel
	/// for the car on show, which must be owned.
	/// </summary>
	public void OnClickCarPortButton ()
	{
		if (panelNum > 0 || MainScreenTopDataManager.instance.shopObj.activeSelf) {
			OnClickBackButton ();
			return;
		}
		UserCarData userCarData = MainScreenSelectCar.instance.carDataList [MainScreenSelectCar.instance.carOrder];
		if (userCarData.isLocked) {
			return;
		}
		panelObj [0] = MainScreenObjManager.instance.selectCarObj;
		panelObj [0].SetActive (false);
		MainScreenRefitManager.instance.refitFirstObj.SetActive (true);
		panelNum = 1;
		panelObj [1] = MainScreenRefitManager.instance.refitFirstObj;
		MainScreenRefitManager.instance.SetCarData (userCarData);
		carPortSprite.gameObject.SetActive (false);
		backSprite.gameObject.SetActive (true);
	}

	/// <summary>
	/// Closes the shop if it is open, otherwise the panel on top, and shows the one beneath it.
	/// Back at depth 0 the button turns into the car port again.
	/// </summary>
	public void OnClickBackButton ()
	{
		if (MainScreenTopDataManager.instance.shopObj.activeSelf) {
			MainScreenTopDataManager.instance.shopObj.SetActive (false);
		} else if (panelNum > 0) {
			panelObj [panelNum].SetActive (false);
			panelNum--;
			if (panelObj [panelNum] != null) {
				panelObj [panelNum].SetActive (true);
			}
		}
		if (panelNum == 0) {
			carPortSprite.gameObject.SetActive (true);
			backSprite.gameObject.SetActive (false);
		}
	}
}
