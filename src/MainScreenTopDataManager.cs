/*
 * Drives the main screen's top bar. On enable it creates a UserHelper, shows coins, diamonds and
 * team name, and sizes the experience bar from the level table. The public UpDate methods add a
 * delta to a value, refresh its label and save through that same UserHelper, so callers such as
 * ShopSlot reach them through the static instance set in OnEnable. UpDatePlayerCurrentExp derives
 * the level from total experience and, when the level rises, grants that level's gold and diamond
 * reward through those same methods. The remaining handlers open panels by index in
 * MainScreenObjs, open the shop, build the about text and send exchange codes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainScreenTopDataManager : MonoBehaviour
{

	/// <summary>
	/// Set in OnEnable, so it is null until this component has been enabled once; ShopSlot reads
	/// userHelper and the update methods through it.
	/// </summary>
	public static MainScreenTopDataManager instance;
	/// <summary>
	/// Panels opened by index: 0 to 6 by the button handlers, 8 by AboutButton and 9 by VIPButton,
	/// so the array needs at least ten entries.
	/// </summary>
	public GameObject[] MainScreenObjs;
	public UILabel coinLabel;
	public UILabel diamonLabel;

	[HideInInspector]
	public int ticketNum;

	[HideInInspector]
	public int playerLevel;
	public UILabel playerLevelLabel;
	public UILabel playerName;

	public int playerExp
	{
		get;
		set;
	}

	public GameObject shopObj;

	/// <summary>
	/// Experience bar; full width is 180 by 26, and the shown width is that fraction of 180 for the
	/// progress inside the current level.
	/// </summary>
	public UISprite currentExpSprite;

	public UserHelper userHelper;

	/// <summary>
	/// Seven lines shown by AboutButton; the entry at index 6 is replaced there by the runtime
	/// version name.
	/// </summary>
	protected string[] aboutString = new string[]{"发 行 商 ：北京小奥互动科技股份有限公司","游戏名称：3D终极狂飙5","游戏类型：竞速类","客服QQ ：10000000","客服电话：4000000000","客服邮箱：support@service.example","版 本 号 ：文网游备字（2015）M—CSG 1224号"};
	public UILabel aboutLabel;
	public UILabel preferLabel;

	public UIInput exchangeCodeInput;

	void Start ()
	{
		NewPlayerGuideFunc.FirstMainScreenGuide ();
	}

	void OnEnable ()
	{
		// A new UserHelper is created and initialised on every enable, replacing any earlier one
		// this component held.
		userHelper = new UserHelper ();

		userHelper.initUserMessage ();

		instance = this;
		ticketNum = userHelper.ticketNumber;
		playerLevel = userHelper.playerLevel;
		playerExp = userHelper.currentExp;
		coinLabel.text = userHelper.goldNumber.ToString ();
		diamonLabel.text = userHelper.diamondsNumber.ToString ();
		playerName.text = userHelper.carTeamName;
		// Runs the level lookup first, which can raise playerLevel and grant a level reward before
		// the bar is redrawn below from the resulting level.
		UpDatePlayerCurrentExp (playerExp);

		// Level 100 or more is drawn as a full bar.
		if (playerLevel >= 100) {
			currentExpSprite.transform.localScale = Vector3.one;
			currentExpSprite.SetDimensions (180, 26);
		} else {
			
			// exp2 is experience gained inside the current level and exp3 the span to the next;
			// e.g. needGrade 100 for this level, 300 for the next and 150 total give 50 and 200,
			// so the width is 180*50/200 = 45 with integer division.
			int exp2 = playerExp - CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel).needGrade;
			int exp3 = CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel + 1).needGrade - CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel).needGrade;
			// No progress is hidden by scaling the sprite to zero rather than giving it zero
			// width.
			if (exp2 == 0) {
				currentExpSprite.transform.localScale = Vector3.zero;
			} else {
				currentExpSprite.transform.localScale = Vector3.one;
				currentExpSprite.SetDimensions (180 * exp2 / exp3, 26);
				Debug.Log ("exp2 =" + exp2);
			}
		}
	}

	/// <summary>
	/// Adds a signed delta to gold, shows the new total and saves; a negative value spends gold.
	/// </summary>
	public void UpDateCoinLabel (int _coinNum)
	{
		userHelper.goldNumber += _coinNum;
		coinLabel.Set (userHelper.goldNumber);
		userHelper.saveUserMessage (true);
	}

	public void UpDateDiamonLabel (int _diamonNum)
	{
		userHelper.diamondsNumber += _diamonNum;
		diamonLabel.Set (userHelper.diamondsNumber);
		userHelper.saveUserMessage (true);
	}

	/// <summary>
	/// Unlike the currency methods this keeps its own ticketNum copy, writes it into the helper,
	/// and updates no label.
	/// </summary>
	public void UpDateTicketLabel (int _ticketNum)
	{
		ticketNum += _ticketNum;
		userHelper.ticketNumber = ticketNum;
		userHelper.saveUserMessage (false);
	}
		

	public void UpDateplayerLevelSprite (int _playerLevel)
	{
		playerLevelLabel.text = _playerLevel.ToString ();
	}


	/// <summary>
	/// Sets the total experience and derives the level from the grade table, which is read as
	/// sorted by ascending needGrade.
	/// </summary>
	public void UpDatePlayerCurrentExp (int _currentExp)
	{
		int beforeLevel = playerLevel;

		playerExp = _currentExp;

		List<CarTeamGradeData> carTeamGradeDataList = CarTeamGradeData.getAllCarTeamGradeDataList ();


		// Total experience at or above the last entry's needGrade gives the top level and a full
		// bar; otherwise the entry i where needGrade[i-1] <= exp < needGrade[i] picks level i-1,
		// e.g. needGrades 0, 100, 300 and exp 150 match at i = 2 and give entry 1's level.
		for (int i = 0; i < carTeamGradeDataList.Count; i++) {
			
			if (playerExp >= carTeamGradeDataList [carTeamGradeDataList.Count - 1].needGrade) {
				playerLevel = carTeamGradeDataList [carTeamGradeDataList.Count - 1].level;
				currentExpSprite.transform.localScale = Vector3.one;
				currentExpSprite.SetDimensions (180, 26);
			}
			else if (playerExp < carTeamGradeDataList [i].needGrade && playerExp >= carTeamGradeDataList [i - 1].needGrade) {
				playerLevel = carTeamGradeDataList [i - 1].level;
				int exp2 = playerExp - carTeamGradeDataList [i - 1].needGrade;
				int exp3 = carTeamGradeDataList [i].needGrade - carTeamGradeDataList [i - 1].needGrade;
				if (exp2 == 0) {
					currentExpSprite.transform.localScale = Vector3.zero;
				} else {
					currentExpSprite.transform.localScale = Vector3.one;
					currentExpSprite.SetDimensions (180 * exp2 / exp3, 26);
				}
			}

		}

		// Only a rise against the level held on entry shows the notice and grants rewards; if
		// several levels are crossed in one call, only the reward of the level reached is granted.
		if (beforeLevel < playerLevel) {
			GameObject generalObj = Instantiate (Resources.Load ("GeneralObj/GeneralNoticeFrame") as GameObject) as GameObject;
			generalObj.transform.localScale = Vector3.one;
			generalObj.transform.localPosition = Vector3.zero;
			string notice = MyLocalization.getMessageByKey ("CARTEAMLEVEL", Language.chinese) + playerLevel + System.Environment.NewLine + MyLocalization.getMessageByKey ("REWARDGOLD", Language.chinese) + CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel).rewardGold + System.Environment.NewLine + MyLocalization.getMessageByKey ("REWARDDIAMON", Language.chinese) + CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel).rewardDiamond;
			generalObj.GetComponent<GeneralNotice> ().SetNoticeMessage (notice, false);
			// Rewards go through the currency methods, so each is added to the totals, shown and
			// saved.
			UpDateCoinLabel (CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel).rewardGold);
			UpDateDiamonLabel (CarTeamGradeData.getCarTeamGradeDataByLevelNumber (playerLevel).rewardDiamond);
			userHelper.playerLevel = playerLevel;

		}

		// The level label and experience are written on every call, whether or not the level
		// changed.
		UpDateplayerLevelSprite (playerLevel);
		userHelper.currentExp = playerExp;
		userHelper.saveUserMessage (false);

	}

	// Update is called once per frame
	void Update ()
	{

		// Escape is ignored during the new-player guide; otherwise it closes the loading shown
		// while GeneralUtil.isWlanLoading is set, and quits only when that flag is clear.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (!NewPlayerGuideFunc.isNewPlayerGuide) {
				if (GeneralUtil.isWlanLoading) {
					GeneralUtil.CloseLoading ();
				} else {
					GeneralUtil.QuitGameAppId ();
				}
			}
		}
	}

	void AllObjInActive ()
	{
		for (int i = 0; i < MainScreenObjs.Length; i++) {
			MainScreenObjs [i].SetActive (false);
		}
	}

	public void OnClickSetButton ()
	{
		MainScreenObjs [0].SetActive (true);
	}

	public void PlayerLevelButton(){
		MainScreenObjs [1].SetActive (true);
	}

	public void WlanNetButton(){
		MainScreenObjs [2].SetActive (true);
	}

	public void MissionButton(){
		MainScreenObjs [3].SetActive (true);
	}

	public void CarTeamButton(){
		MainScreenObjs [4].SetActive (true);
	}

	public void UserAboutButton(){
		MainScreenObjs [5].SetActive (true);
	}

	public void ActiveCodeButton(){
		MainScreenObjs [6].SetActive (true);
	}

	public void MoreButton(){
		ToolsUtil.showMore ();
	}

	public void AboutButton(){
		MainScreenObjs [8].SetActive (true);
		string _msg = string.Empty;
		// Lines are joined with line breaks; index 6, the last of the seven, is replaced by the
		// version name from ToolsUtil and gets no trailing break.
		for(int  i = 0 ; i < aboutString.Length ; i ++){
			if(i != 6){
				_msg = _msg + aboutString[i] + System.Environment.NewLine;
			}else{
				_msg = _msg + "版本号：" + ToolsUtil.getVserionName () ;
			}
		}
		aboutLabel.text = _msg;
		// preferLabel is shown only when the app id equals this exact literal.
		if(ToolsUtil.getAppid().Equals("YOUR_DANGLE_APP_ID")){
			preferLabel.gameObject.SetActive(true);
		}else{
			preferLabel.gameObject.SetActive(false);
		}
	}
		
	public void QuitGame(){
		DataBaseConnectionControl._instance.quitGame ();
	}

	public void onClickExchangeButton ()
	{
		string code = exchangeCodeInput.value;
		// Only a zero-length code is rejected with a toast; any other text, including spaces, goes
		// to the server as typed.
		if (code.Length == 0) {
			ToolsUtil.pushToast (MyLocalization.getMessageByKey ("PLEASEINPUTCODE", Language.chinese));
			return;
		}
		ToolsUtil.exchangeCodeToServer (code);
	}

	/// <summary>
	/// Opens the shop from the game-mode screen and enables that screen's back button, hiding its
	/// child 0 and showing child 1; ShopButton does the same on the main screen's car-port button.
	/// </summary>
	public void GameModeSelectShopButton(){
		ToolsUtil.userEvent ("10", "open_shop_count", "Shop", "0");
		shopObj.SetActive (true);
		GameModeSelectManager.instance.backButton.isEnabled = true;
		GameModeSelectManager.instance.backButton.transform.GetChild (0).gameObject.SetActive (false);
		GameModeSelectManager.instance.backButton.transform.GetChild (1).gameObject.SetActive (true);
	}

	public void ShopButton(){
		ToolsUtil.userEvent ("10", "open_shop_count", "Shop", "0");
		shopObj.SetActive (true);
		MainScreenTopButtonManager.instance.MainScreenCarPortButton.isEnabled = true;
		MainScreenTopButtonManager.instance.carPortSprite.gameObject.SetActive (false);
		MainScreenTopButtonManager.instance.backSprite.gameObject.SetActive (true);
	}
		
	public void GameModeSelectCoinShopButton(){
		// The shop is opened first so its manager is active before the coin tab is selected and
		// its toggle set.
		GameModeSelectShopButton ();
		shopObj.GetComponent<MainScreenShopManager> ().OnClickCoinButton ();
		shopObj.GetComponent<MainScreenShopManager> ().coinToggle.value = true;
	}

	public void GameModeSelectDaimonShopButton(){
		GameModeSelectShopButton ();
		shopObj.GetComponent<MainScreenShopManager> ().OnClickDaimonButton();
		shopObj.GetComponent<MainScreenShopManager> ().daimonToggle.value = true;
	}

	public void CoinShopButton(){
		ShopButton ();
		shopObj.GetComponent<MainScreenShopManager> ().OnClickCoinButton ();
		shopObj.GetComponent<MainScreenShopManager> ().coinToggle.value = true;
	}

	public void DaimonShopButton(){
		ShopButton ();
		shopObj.GetComponent<MainScreenShopManager> ().OnClickDaimonButton();
		shopObj.GetComponent<MainScreenShopManager> ().daimonToggle.value = true;
	}

	public void VIPButton(){
		MainScreenObjs [9].SetActive (true);
	}

	/// <summary>
	/// Replaces the input's text with what the sensitive-word filter returns for it.
	/// </summary>
	public void OnChangeText (UIInput input)
	{
		input.value = SensitiveWordControl.getSensitiveWordHashTableControlWord(input.value);
	}

}
