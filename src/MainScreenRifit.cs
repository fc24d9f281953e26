/*
 * Runs a four-part upgrade screen (engine, drive, tire, nitrogen) whose levels, from 1 to 5, are
 * stored in PlayerPrefs. Each button charges the gold shown in its price label, raises that level,
 * saves it and updates its slider and sprites, and ReStart reloads all four. Once all four reach 5
 * and the expert flag is unset, the expert button appears. Pressing it sets the flag, deletes the
 * level keys so the levels fall back to 1, and shows the car editor button in its place.
 */
using UnityEngine;
using Newtonsoft.Json;

public class MainScreenRifit : MonoBehaviour
{

		public UISlider engineSlider;
		public UISlider driveSlider;
		public UISlider tireSlider;
		public UISlider nitrogenSlider;

		public UISprite zhuanjiaSprite;
		public UISprite carEditorButton;

		public GameObject carEditorObj;

		/// <summary>
		/// Levels run from 1 to 5. They are loaded in ReStart and mirrored to the PlayerPrefs keys
		/// carEngineLevel, carDriveLevel, carTireLevel and carNitrogenLevel.
		/// </summary>
		private int engineLevel = 1;
		private int driveLevel = 1;
		private int tireLevel = 1;
		private int NitrogenLevel = 1;

		public UISprite engineSprite;//显示引擎图标对应的sprite
		public UISprite engineLevelSprite;//显示等级对应的sprite
		public UILabel engineCoinLabel;

		public UISprite driveSprite;
		public UISprite driveLevelSprite;
		public UILabel driveCoinLabel;

		public UISprite tireSprite;
		public UISprite tireLevelSprite;
		public UILabel tireCoinLabel;

		public UISprite NitrogenSprite;
		public UISprite NitrogenLevelSprite;
		public UILabel NitrogenCoinLabel;

		/// <summary>
		/// The expert state is read from the PlayerPrefs key isZhuanJiaGaiZao, not from this field.
		/// </summary>
		private bool isZhuanJiaGaiZao = false;//默认是普通改造

		private GameObject noCoinObj;

		void Start ()
		{
			// If the expert flag was already set, the editor button is shown at start instead of
			// the expert button.
			if (PlayerPrefs.GetString ("isZhuanJiaGaiZao") == "true") {

				zhuanjiaSprite.gameObject.SetActive (false);
				carEditorButton.gameObject.SetActive (true);

			}
			ReStart ();
		}

		// Update is called once per frame
		void Update ()
		{
			// A missing PlayerPrefs string key reads as empty, so the expert button shows only
			// while the flag has never been set.
			if (engineLevel == 5 && driveLevel == 5 && tireLevel == 5 && NitrogenLevel == 5 && PlayerPrefs.GetString ("isZhuanJiaGaiZao") == string.Empty) {//升到顶级
				zhuanjiaSprite.gameObject.SetActive (true);
			}
		}
		//界面重新加载数据
		public void ReStart ()
		{
			// Missing keys default to 1. The slider fill is level × 0.2, so level 1 gives 0.2 and
			// level 5 gives a full 1.0.
			engineLevel = PlayerPrefs.GetInt ("carEngineLevel", 1);
			engineSlider.value = engineLevel * 0.2f;

			engineSprite.spriteName = "car_qianghua_yinqing" + engineLevel;
			engineLevelSprite.spriteName = "car_qianghua_shuzi" + engineLevel;
			driveLevel = PlayerPrefs.GetInt ("carDriveLevel", 1);
			driveSlider.value = driveLevel * 0.2f;

			driveSprite.spriteName = "car_qianghua_chuandong" + driveLevel;
			driveLevelSprite.spriteName = "car_qianghua_shuzi" + driveLevel;
			tireLevel = PlayerPrefs.GetInt ("carTireLevel", 1);
			tireSlider.value = tireLevel * 0.2f;
			tireSprite.spriteName = "car_qianghua_luntai" + tireLevel;
			tireLevelSprite.spriteName = "car_qianghua_shuzi" + tireLevel;
			NitrogenLevel = PlayerPrefs.GetInt ("carNitrogenLevel", 1);
			nitrogenSlider.value = NitrogenLevel * 0.2f;
			NitrogenSprite.spriteName = "car_qianghua_qiping" + NitrogenLevel;
			NitrogenLevelSprite.spriteName = "car_qianghua_shuzi" + NitrogenLevel;
		}
		//发动机
		public void OnClickEngineButton ()
		{
			// The level is raised before payment and lowered again on a gold shortfall, so a
			// failed press leaves it unchanged.
			if (engineLevel < 5) {//改为5
				engineLevel++;

				// The price is read by parsing the label's text, so that label must hold a plain
				// integer or int.Parse throws.
				if (MainScreenTopDataManager.instance.userHelper.goldNumber >= int.Parse (engineCoinLabel.text)) {
					MainScreenTopDataManager.instance.UpDateCoinLabel (-int.Parse (engineCoinLabel.text));
				} else {
					// Spawns the not-enough-coin popup from Resources, which NoCoinObjInactived
					// destroys 0.4 seconds later.
					noCoinObj = Instantiate (Resources.Load ("NoCoinPrefab/NoCoinObj")) as GameObject;
					NoCoinObjInactived ();
					engineLevel--;
					return;
				}
				// The new level is saved only after gold has been deducted.
				PlayerPrefs.SetInt ("carEngineLevel", engineLevel);
				engineSlider.value = engineLevel * 0.2f;

				engineSprite.spriteName = "car_qianghua_yinqing" + engineLevel;
				engineLevelSprite.spriteName = "car_qianghua_shuzi" + engineLevel;
			}
		}
		//传动
		public void OnClickDriveButton ()
		{
			// Same pay-then-save flow as the engine button, applied to the drive level.
			if (driveLevel < 5) {
				driveLevel++;

				if (MainScreenTopDataManager.instance.userHelper.goldNumber >= int.Parse (driveCoinLabel.text)) {
					MainScreenTopDataManager.instance.UpDateCoinLabel (-int.Parse (driveCoinLabel.text));
				} else {
					noCoinObj = Instantiate (Resources.Load ("NoCoinPrefab/NoCoinObj")) as GameObject;
					NoCoinObjInactived ();
					driveLevel--;
					return;
				}
				PlayerPrefs.SetInt ("carDriveLevel", driveLevel);
				driveSlider.value = driveLevel * 0.2f;


				driveSprite.spriteName = "car_qianghua_chuandong" + driveLevel;
				driveLevelSprite.spriteName = "car_qianghua_shuzi" + driveLevel;
			}
		}
		//轮胎
		public void OnClickTireButton ()
		{
			// Same pay-then-save flow as the engine button, applied to the tire level.
			if (tireLevel < 5) {
				tireLevel++;

				if (MainScreenTopDataManager.instance.userHelper.goldNumber >= int.Parse (tireCoinLabel.text)) {
					MainScreenTopDataManager.instance.UpDateCoinLabel (-int.Parse (tireCoinLabel.text));
				} else {
					noCoinObj = Instantiate (Resources.Load ("NoCoinPrefab/NoCoinObj")) as GameObject;
					NoCoinObjInactived ();
					tireLevel--;
					return;
				}
				PlayerPrefs.SetInt ("carTireLevel", tireLevel);
				tireSlider.value = tireLevel * 0.2f;

				tireSprite.spriteName = "car_qianghua_luntai" + tireLevel;
				tireLevelSprite.spriteName = "car_qianghua_shuzi" + tireLevel;
			}
		}

		public void OnClickNitrogenButton ()
		{
			// Same pay-then-save flow as the engine button, applied to the nitrogen level.
			if (NitrogenLevel < 5) {
				NitrogenLevel++;

				if (MainScreenTopDataManager.instance.userHelper.goldNumber >= int.Parse (NitrogenCoinLabel.text)) {
					MainScreenTopDataManager.instance.UpDateCoinLabel (-int.Parse (NitrogenCoinLabel.text));
				} else {
					noCoinObj = Instantiate (Resources.Load ("NoCoinPrefab/NoCoinObj")) as GameObject;
					NoCoinObjInactived ();
					NitrogenLevel--;
					return;
				}
				PlayerPrefs.SetInt ("carNitrogenLevel", NitrogenLevel);
				nitrogenSlider.value = NitrogenLevel * 0.2f;

				NitrogenSprite.spriteName = "car_qianghua_qiping" + NitrogenLevel;
				NitrogenLevelSprite.spriteName = "car_qianghua_shuzi" + NitrogenLevel;
			}
		}
		//点击专家改造
		public void OnClickZhuanJia ()
		{
			MainScreenTopButtonManager.instance.panelNum = 3;
			// Sets the flag that Start and Update check, which keeps the expert button hidden from
			// then on.
			PlayerPrefs.SetString ("isZhuanJiaGaiZao", "true");//是专家改造
			//隐藏专家改造 显示自定义改造
			zhuanjiaSprite.gameObject.SetActive (false);
			carEditorButton.gameObject.SetActive (true);
			// Deleting the level keys makes ReStart fall back to the default level 1 for all four
			// parts.
			PlayerPrefs.DeleteKey ("carEngineLevel");
			PlayerPrefs.DeleteKey ("carDriveLevel");
			PlayerPrefs.DeleteKey ("carTireLevel");
			PlayerPrefs.DeleteKey ("carNitrogenLevel");
			ReStart ();
		}
		//自定义改造
		public void OnClickCarEditorButton ()
		{
			// Switches to the car editor panel and hides this one.
			MainScreenTopButtonManager.instance.panelNum = 3;
			carEditorObj.SetActive (true);
			gameObject.SetActive (false);
		}

		private void NoCoinObjInactived ()
		{
			// Delayed destroy, so the popup is visible for 0.4 seconds.
			Destroy (noCoinObj, 0.4f);
		}
}
