/*
 * Drives the car refit screen. SetCarData stores the selected car, shares it with
 * MainScreenPartHouseManager and fills in the name, price, strengthen stones, grade badge, stars,
 * attribute bars and blueprint counts. CarStrong is the action button: below stoneTotalNumber it
 * charges gold or diamonds and SaveUserCarData advances, saves and redraws the strengthen level.
 * At the cap it checks every grade-up cost in one pass, then pays them and deletes the consumed
 * parts in a second pass, upgrades the car and runs SetCarData again. The click handlers open
 * sub-panels, record them in MainScreenTopButtonManager's panelNum/panelObj slots 2 or 3, and read
 * the car that SetCarData stored.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

public class MainScreenRefitManager : MonoBehaviour
{

		/// <summary>
		/// Set in Start, so other scripts can reach this component through it only after Start has
		/// run.
		/// </summary>
		public static MainScreenRefitManager instance;
		public GameObject partRefitObj;
		public GameObject refitFirstObj;
		public GameObject partHouseObj;
		public GameObject partHouseButton;
		public GameObject blueTextureObj;

		/// <summary>
		/// Left button positions as local offsets, one shown and one pushed 100 units further left.
		/// </summary>
		private Vector3 leftButtonFinalPosition = new Vector3 (-630, -50, 0);
		private Vector3 leftButtonHidePosition = new Vector3 (-730, -50, 0);

		public UISprite strongOrAdvence;
		public UISprite maxStrongSprite;
		/// <summary>
		/// The car shown on the panel. SetCarData sets it, and the click, texture and strengthen
		/// methods read it.
		/// </summary>
		private UserCarData userCarData;
		public UILabel carNameLabel;
		/// <summary>
		/// Price of the next strengthen, taken from stoneTokenNumber at the current strengthen
		/// count.
		/// </summary>
		private int carStrongPriceNum;
		public UILabel carStrongPrice;
		public UISprite priceToken;
		public UISprite[] strongSprite;
		/// <summary>
		/// Strengthen count held as a float and compared with stoneTotalNumber. SaveUserCarData
		/// increments it and writes it back into the car data.
		/// </summary>
		private float currentStrongLevel;
		public UISprite[] starSprite;
		public UISprite carType;//a b c d 类型
		public UISprite[] carTypeAddSprite;//表示加号的星星用于显示a b c d的大小//A , A+
		public UILabel speedLabel;//速度文本
		public UISlider speedSprite;
		public UILabel accLabel;
		public UISlider accSprite;
		public UILabel controlLabel;
		public UISlider controlSprite;
		public UILabel nitroLabel;
		public UISlider nitroSprite;

		public UILabel totalScore;

		public UISprite usualSprite;
		public UILabel usualSpriteNum;
		public UISprite specialSprite;
		public UILabel specialSpriteNum;

		static Dictionary<string,int> cj;

		void Start ()
		{
			instance = this;
		}

		// Update is called once per frame
		void Update ()
		{
		}

		#region refit button

		public void OnClickPartRefitButton ()
		{
			// Swaps the first refit view for the part refit view, registers it as panel 2, and
			// hands it the current car before its strengthen button is disabled.
			refitFirstObj.SetActive (false);
			partRefitObj.SetActive (true);
			MainScreenTopButtonManager.instance.panelNum = 2;
			MainScreenTopButtonManager.instance.panelObj [2] = partRefitObj;
			partRefitObj.GetComponent<MainScreenPartHouseManager> ().SetUserCarData (userCarData);
			MainScreenPartHouseManager.instance.strongButton.isEnabled = false;
		}

		public void OnClickPartHouseButton ()
		{
			// Unlike the equipment variant below, this also enables the filter toggles and selects
			// the "all" filter before the slots are drawn.
			partHouseObj.SetActive (true);
			MainScreenTopButtonManager.instance.panelNum = 3;
			MainScreenTopButtonManager.instance.panelObj [3] = partHouseObj;
			MainScreenPartHouseManager.instance.ToggleIsenable (true);
			MainScreenPartHouseManager.instance.OnClickAllToggle ();
			MainScreenPartHouseManager.instance.ShowHouseSlot ();
		}

		public void OnClickEquipmentPartHouseButton ()
		{
			partHouseObj.SetActive (true);
			MainScreenTopButtonManager.instance.panelNum = 3;
			MainScreenTopButtonManager.instance.panelObj [3] = partHouseObj;
			MainScreenPartHouseManager.instance.ShowHouseSlot ();
		}

		public void OnClickPartHouseCloseButton ()
		{
			// Clears the part house refresh flag before hiding the panel.
			MainScreenPartHouseManager.instance.isRefresh = false;
			partHouseObj.SetActive (false);
		}

		#endregion

		#region show texture object

		public void OnClickGeneralTexture ()
		{
			// Opens the blueprint panel for the common grade-up part (gradeTokenId[2]) with the
			// sprite already shown on the common icon.
			blueTextureObj.SetActive (true);
			MainScreenTopButtonManager.instance.panelNum = 2;
			MainScreenTopButtonManager.instance.panelObj [2] = blueTextureObj;
			blueTextureObj.GetComponent<MainScreenMapTextureSlot> ().SetTextureData (PartData.getBasePartDataById (userCarData.getCarDataMessage ().gradeTokenId [2]), usualSprite.spriteName);

		}

		public void OnClickSpecialTexture ()
		{
			// Same as the common texture handler, but for gradeTokenId[1] and the special icon's
			// sprite.
			blueTextureObj.SetActive (true);
			MainScreenTopButtonManager.instance.panelNum = 2;
			MainScreenTopButtonManager.instance.panelObj [2] = blueTextureObj;
			blueTextureObj.GetComponent<MainScreenMapTextureSlot> ().SetTextureData (PartData.getBasePartDataById (userCarData.getCarDataMessage ().gradeTokenId [1]), specialSprite.spriteName);
		}


		private void GetTextureNum ()
		{

			// Builds the special icon's sprite name from the car id plus 3, for example id 2 gives
			// "car_gaizhuang1_tushi5". The common icon's sprite is not changed here.
			specialSprite.spriteName = "car_gaizhuang1_tushi" + (userCarData.id + 3);
			// The blueprints held of the grade-up's common (gradeTokenId[2]) and special
			// (gradeTokenId[1]) parts.
			int generalTextureNum = PartData.getAllUserPartDataByBaseId (userCarData.getCarDataMessage ().gradeTokenId [2]).Count;
			int specialTextureNum = PartData.getAllUserPartDataByBaseId (userCarData.getCarDataMessage ().gradeTokenId [1]).Count;

			specialSpriteNum.text = specialTextureNum.ToString ();
			usualSpriteNum.text = generalTextureNum.ToString ();
			return;
		}

		#endregion




		#region set car message
		//设置car基础属性显示
		public void SetCarData (UserCarData _userCarData)
		{
			// The car is also written to MainScreenPartHouseManager's static field, so the part
			// screens work on the same car.
			userCarData = _userCarData;//当前车
			MainScreenPartHouseManager.userCarData = _userCarData;
			// Cars that cannot grade up show the max badge in place of the strengthen/advance
			// button.
			if (userCarData.getCarDataMessage ().isCanGrade == false) {
				maxStrongSprite.gameObject.SetActive (true);
				strongOrAdvence.gameObject.SetActive (false);
			} else {
				maxStrongSprite.gameObject.SetActive (false);
				strongOrAdvence.gameObject.SetActive (true);
			}
			carNameLabel.text = _userCarData.getCarDataMessage ().carShowName;
			// The price list is indexed by the number of strengthens already done, so entry 0 is
			// the price of the first strengthen.
			carStrongPriceNum = userCarData.getCarDataMessage ().stoneTokenNumber [userCarData.stoneNumber];//下次强化价格;

			// 100003 is the id the code checks against goldNumber (coin sprite), and any other id
			// gets the diamond sprite.
			if (userCarData.getCarDataMessage ().stoneTokenId == 100003) {
				priceToken.spriteName = "car_xuanche_jinbi";
			} else {
				priceToken.spriteName = "car_xuanche_zuanshi";
			}
			// At the strengthen cap, a gradeable car shows the first grade-up cost and its
			// currency in place of the strengthen price. A capped car that cannot grade keeps the
			// previous price text.
			if (userCarData.stoneNumber == userCarData.getCarDataMessage ().stoneTotalNumber) {//如果强化满了，判断下一阶是不是绿色的哦，绿的用钻石升阶
				if (userCarData.getCarDataMessage ().isCanGrade) {
					carStrongPrice.text = userCarData.getCarDataMessage ().gradeTokenNumber [0].ToString ();
					switch (userCarData.getCarDataMessage ().gradeTokenId [0]) {
					case 100003:
						priceToken.spriteName = "car_xuanche_jinbi";	
						break;
					case 100002:
						priceToken.spriteName = "car_xuanche_zuanshi";
						break;
					default:
						break;
					}
				}
			} else {
				carStrongPrice.text = carStrongPriceNum.ToString ();

			}
			currentStrongLevel = userCarData.stoneNumber;//当前强化次数

			#region 显示强化石

			// Shows one stone per strengthen done. For example, a count of 3 with 5 sprites shows
			// sprites 0–2 and hides 3–4.
			for (int i = 0; i < strongSprite.Length; i++) {
				if (i < currentStrongLevel) {
					strongSprite [i].gameObject.SetActive (true);
				} else {
					strongSprite [i].gameObject.SetActive (false);
				}
			}
			#endregion
			#region 显示车的等级 A B C D

			string str = userCarData.getCarDataMessage ().carType;
			// The cast drops any fraction of carStarLevel, so 2.5 is passed on as 2.
			int fj = (int)userCarData.getCarDataMessage ().carStarLevel;//几个阶
			ShowCarType (str, fj);
			#endregion

			#region 星星
			if (userCarData.getCarDataMessage ().isCanGrade) {
				// At or past the strengthen cap, the button shows the upgrade sprite for a
				// gradeable car. Otherwise it shows the strengthen sprite.
				if (currentStrongLevel >= userCarData.getCarDataMessage ().stoneTotalNumber) {
					strongOrAdvence.spriteName = "car_gaizhuang1_goujiashengji0";
				} else {
					strongOrAdvence.spriteName = "car_gaizhuang1_xingnengqianghua";
				}
			} else {
				strongOrAdvence.spriteName = "car_gaizhuang1_xingnengqianghua";
			}
			for (int i = 0; i < starSprite.Length; i++) {
				// Stars shown are the floor of carStarLevel. For example, 2.5 lights stars 0 and
				// 1.
				if (i < Mathf.FloorToInt (userCarData.getCarDataMessage ().carStarLevel))
					starSprite [i].gameObject.SetActive (true);
				else
					starSprite [i].gameObject.SetActive (false);
			}
			#endregion
			// Attribute bars and blueprint counts are refreshed last, after the level widgets.
			updateCarMessage (userCarData);
			GetTextureNum ();
		}

		//设置特殊显示的.
		public void ShowCarType (string str, int starLevel)
		{
			// Plain grades hide both plus sprites. "+" grades show the first plus sprite, suffixed
			// with the star level; for example, "B+" with level 2 uses
			// "car_xuanche_dengji_jiahao2". Any unlisted string shows the A badge with both plus
			// sprites.
			switch (str) {
			case "D":
				carType.spriteName = "car_xuanche_dengji_D";//D,D+
				carTypeAddSprite [0].gameObject.SetActive (false);
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "D+":
				carType.spriteName = "car_xuanche_dengji_D";//D,D+
				carTypeAddSprite [0].gameObject.SetActive (true);
				carTypeAddSprite [0].spriteName = "car_xuanche_dengji_jiahao" + starLevel;
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "C":
				carType.spriteName = "car_xuanche_dengji_C";//C,C+
				carTypeAddSprite [0].gameObject.SetActive (false);
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "C+":
				carType.spriteName = "car_xuanche_dengji_C";//C,C+
				carTypeAddSprite [0].gameObject.SetActive (true);
				carTypeAddSprite [0].spriteName = "car_xuanche_dengji_jiahao" + starLevel;
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "B":
				carType.spriteName = "car_xuanche_dengji_B";//B,B+
				carTypeAddSprite [0].gameObject.SetActive (false);
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "B+":
				carType.spriteName = "car_xuanche_dengji_B";//B,B+
				carTypeAddSprite [0].gameObject.SetActive (true);
				carTypeAddSprite [0].spriteName = "car_xuanche_dengji_jiahao" + starLevel;
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "A":
				carType.spriteName = "car_xuanche_dengji_A";//A,A+
				carTypeAddSprite [0].gameObject.SetActive (false);
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			case "A+":
				carType.spriteName = "car_xuanche_dengji_A";//A,A+
				carTypeAddSprite [0].gameObject.SetActive (true);
				carTypeAddSprite [0].spriteName = "car_xuanche_dengji_jiahao" + starLevel;
				carTypeAddSprite [1].gameObject.SetActive (false);
				break;
			default:
				carType.spriteName = "car_xuanche_dengji_A";//A,A+ (定义成最高值了)
				carTypeAddSprite [0].gameObject.SetActive (true);
				carTypeAddSprite [1].gameObject.SetActive (true);
				carTypeAddSprite [0].spriteName = "car_xuanche_dengji_jiahao" + starLevel;
				carTypeAddSprite [1].spriteName = "car_xuanche_dengji_jiahao" + starLevel;
				break;
			}
		}

		//设置车的面板显示的数据
		public void updateCarMessage (UserCarData currentCarData)
		{
			// Both arrays are read by index as speed, acceleration, control and nitro, and each
			// bar is filled with current divided by max.
			float[] currentAttributes = currentCarData.getCurrentAttributesShow ();
			float[] maxAttributes = currentCarData.getCarDataMessage ().getMaxAttrubuteValues ();

			speedLabel.text = ((int)currentAttributes [0]).ToString () + "Km/h";
			// For example, a speed of 180 against a max of 240 fills the bar to 0.75.
			speedSprite.Set (currentAttributes [0] / maxAttributes [0]);
			accLabel.text = currentAttributes [1].ToString ("0") + "s";
			accSprite.Set (currentAttributes [1] / maxAttributes [1]);
			controlLabel.text = currentAttributes [2].ToString ("0.00");
			controlSprite.Set (currentAttributes [2] / maxAttributes [2]);
			nitroSprite.Set (currentAttributes [3] / maxAttributes [3]);
			nitroLabel.text = currentAttributes [3].ToString ("0") + "Km/h";

			// Shows the car power and, in NGUI colour markup ([FF0000FF] … [-]), a red "+" with
			// the component total power.
			totalScore.text = ((int)currentCarData.getComponentPower ()).ToString () + "[FF0000FF]+" + ((int)currentCarData.getComponentTotalPower ()).ToString () + "[-]";
		}

		#endregion


		#region car strong op

		//车强化和升级
		public void CarStrong ()
		{

			// Below the cap, a press is one strengthen paid in the stone token. At or above the
			// cap, a press is a grade-up. If the stone token is neither 100003 nor 100002, the
			// press does nothing.
			if (currentStrongLevel < userCarData.getCarDataMessage ().stoneTotalNumber) {//强化
				if (userCarData.getCarDataMessage ().stoneTokenId == 100003) {

					// Gold is deducted only after the analytics event is sent, and SaveUserCarData
					// then moves the level on. On a shortfall, a notice and a shortfall event are
					// sent and nothing changes.
					if (MainScreenTopDataManager.instance.userHelper.goldNumber >= carStrongPriceNum) {
						ToolsUtil.userEvent ("5", "strengthen_car_count", userCarData.getCarDataMessage ().id.ToString (), "0");
						MainScreenTopDataManager.instance.UpDateCoinLabel (-carStrongPriceNum);
						SaveUserCarData ();
					} else {
						GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("NOENOUGHCOIN", Language.chinese), true);
						ToolsUtil.userEvent ("10", "token_unenough_strength_count", "Strong", "0");
					}



				} else if (userCarData.getCarDataMessage ().stoneTokenId == 100002) {

					if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= carStrongPriceNum) {
						ToolsUtil.userEvent ("5", "strengthen_car_count", userCarData.getCarDataMessage ().id.ToString (), "0");
						MainScreenTopDataManager.instance.UpDateDiamonLabel (-carStrongPriceNum);
						SaveUserCarData ();
					} else {

						GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("NOENOUGHDIAMON", Language.chinese), true);
						ToolsUtil.userEvent ("10", "token_unenough_strength_count", "Strong", "0");
					}
				}
			} else {// 升级
				if (userCarData.getCarDataMessage ().isCanGrade) {
					GameObject loadAdviceObj;
					// One slot per grade-up cost entry. For part costs, each slot holds the user
					// part ids chosen for removal.
					int[][] consumeMaterial = new int[userCarData.getCarDataMessage ().gradeTokenId.Length][];//最后传给消耗材料函数的二维数组需要
					bool enterJudge = true; //判断是否消耗材料的标志

					// First pass checks every cost and returns at the first shortfall, so nothing
					// is charged or deleted unless all costs can be paid.
					for (int i = 0; i < userCarData.getCarDataMessage ().gradeTokenId.Length; i++) {//先遍历一遍检查是否为空
						if (userCarData.getCarDataMessage ().gradeTokenId [i] == 100003) {
							if (MainScreenTopDataManager.instance.userHelper.goldNumber >= userCarData.getCarDataMessage ().gradeTokenNumber [i]) {//通过判定
							
								consumeMaterial [i] = new int[100003];
							} else {

								enterJudge = false;
								GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("NOENOUGHCOIN", Language.chinese), false);
								return;
							}
						} else if (userCarData.getCarDataMessage ().gradeTokenId [i] == 100002) {
							if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= userCarData.getCarDataMessage ().gradeTokenNumber [i]) {
							
								consumeMaterial [i] = new int[100002];
							} else {
								enterJudge = false;
								GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("NOENOUGHDIAMON", Language.chinese), false);
								return;
							}
						} else {
							List<PartData> userParts = PartData.getAllUserPartDataByBaseId (userCarData.getCarDataMessage ().gradeTokenId [i]);
							// The first gradeTokenNumber parts in list order are the ones chosen.
							if (userParts.Count >= userCarData.getCarDataMessage ().gradeTokenNumber [i]) {
								// For example, a cost of 2 while holding 3 matching parts records
								// the ids of parts 0 and 1.
								consumeMaterial [i] = new int[userCarData.getCarDataMessage ().gradeTokenNumber [i]];
								for (int count = 0; count < consumeMaterial[i].Length; count++) {
									consumeMaterial [i] [count] = userParts [count].id;
								}
							} else {
								enterJudge = false;
								GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("MATERIALNOENOUGH", Language.chinese), true);
								return;
							}
						}
					}
					//遍历完毕所有输入消耗材料为空，跳过检查，进行实际消耗
					for (int i = 0; i < userCarData.getCarDataMessage ().gradeTokenId.Length; i++) {
						if (userCarData.getCarDataMessage ().gradeTokenId [i] == 100003) {
							if (MainScreenTopDataManager.instance.userHelper.goldNumber >= userCarData.getCarDataMessage ().gradeTokenNumber [i]) {//通过判定
								consumeMaterial [i] = new int[100003];
								if (MainScreenTopDataManager.instance != null) {
									MainScreenTopDataManager.instance.UpDateCoinLabel (-userCarData.getCarDataMessage ().gradeTokenNumber [i]);
								}
							} else {

								enterJudge = false;
								GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("NOENOUGHCOIN", Language.chinese), true);
								return;
							}
						} else if (userCarData.getCarDataMessage ().gradeTokenId [i] == 100002) {
							if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= userCarData.getCarDataMessage ().gradeTokenNumber [i]) {
								consumeMaterial [i] = new int[100002];
								MainScreenTopDataManager.instance.UpDateDiamonLabel (-userCarData.getCarDataMessage ().gradeTokenNumber [i]);
							} else {
								enterJudge = false;
								GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("NOENOUGHDIAMON", Language.chinese), true);
								return;
							}
						} else {
							// Uses the ids picked in the first pass and does not check the part
							// list again.
							PartData.deleteUserPartDataMessageByIds (consumeMaterial [i]);
						}
					}
					ToolsUtil.userEvent ("5", "upgrade_car_count", userCarData.getCarDataMessage ().id.ToString (), "0");
					// After the upgrade, SetCarData redraws the whole panel, because stone count,
					// price, grade and stars come from the upgraded car data.
					userCarData.upGradeUserCar ();
					SetCarData (userCarData);
				} else {
					// Car is at the strengthen cap and cannot grade further.
					GeneralUtil.GeneralNotice (MyLocalization.getMessageByKey ("TOPADVENCE", Language.chinese), true);
				}
			}
		}

		/// <summary>
		/// Runs after a strengthen has been paid for. It moves the count on, reports mission
		/// progress, redraws the stones and price, saves the count and updates the button and
		/// attribute bars.
		/// </summary>
		private void SaveUserCarData ()//强化完成后显示的数据
		{

			currentStrongLevel++;
			// Adds 1 to the progress of mission attribute 10 for each strengthen.
			MissionHelper.UpdateMissionDataByMissionAttribute (new int[]{ 10 }, new int[]{ 1 });//强化一次运算一次

			#region 显示强化石
			for (int i = 0; i < strongSprite.Length; i++) {
				if (i < currentStrongLevel) {
					strongSprite [i].gameObject.SetActive (true);
				} else {
					strongSprite [i].gameObject.SetActive (false);
				}
			}
			#endregion

			// Next price, read at the new count. For example, after the third strengthen it reads
			// entry 3.
			carStrongPriceNum = userCarData.getCarDataMessage ().stoneTokenNumber [(int)currentStrongLevel];


			// Reaching the cap on a gradeable car switches the price display to the first grade-up
			// cost, matching SetCarData.
			if (currentStrongLevel == userCarData.getCarDataMessage ().stoneTotalNumber && userCarData.getCarDataMessage ().isCanGrade) {
				switch (userCarData.getCarDataMessage ().gradeTokenId [0]) {
				case 100003:
					priceToken.spriteName = "car_xuanche_jinbi";
					break;
				case 100002:
					priceToken.spriteName = "car_xuanche_zuanshi";
					break;
				default:
					break;
				}
				carStrongPrice.text = userCarData.getCarDataMessage ().gradeTokenNumber [0].ToString ();
			} else {
				carStrongPrice.text = carStrongPriceNum.ToString ();
			}
		
			// Writes the new count into both the car message and the user car, so reopening the
			// panel resumes from it.
			userCarData.getCarDataMessage ().stoneNumber = (int)(userCarData.stoneNumber = (int)currentStrongLevel);//为当前车中的车实例添加当前强化过的次数，方便后边的重新推出该界面继续操作
			userCarData.saveUserCarDataMessage ();//存储进当前车实例中
			//更新部分显示

			if (currentStrongLevel >= userCarData.getCarDataMessage ().stoneTotalNumber) {
				strongOrAdvence.spriteName = "car_gaizhuang1_goujiashengji0";
			} else {
				strongOrAdvence.spriteName = "car_gaizhuang1_xingnengqianghua";
			}//强化到顶点变成升级按钮
			updateCarMessage (userCarData);
		}


		#endregion
	}
