// The "MainScreen" scene and the prefabs that its scripts instantiate: what MainScreen.unity and the
// Resources prefabs would hold. Named objects, the scripts they carry (by class name), the references
// between them that the code follows, the arrays it indexes, the panels that start hidden and the
// buttons a player touches. A button's UIButtonMessage sends its handler to the script's object, as
// the scene's inspector wiring would; a plain close button is an NGUI UIPlayTween that hides its panel.
// Widgets that the code only writes into are left to the placeholder rule, moved into their panel.
using System;
using System.Reflection;
using AnimationOrTween;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>The car models under AllCars: one per name of ToolsUtil.CARIDTONAME.</summary>
	static readonly string[] CarModels = { "HOTWHEELS", "BMWi8", "Vulcano", "Survolt", "Tuatara", "HanMaHX", "VIPERSRT_10", "Furai", "NOBLEM15", "LMP_F" };

	static void RegisterMainScreen()
	{
		Headless.Scenes["MainScreen"] = MainScreenScene;

		Headless.Prefabs["GeneralObj/GeneralButton"] = GeneralButtonPrefab;
		Headless.Prefabs["GeneralObj/GeneralNoticeFrame"] = GeneralNoticeFramePrefab;
		Headless.Prefabs["Loading/WlanLoading"] = () => new GameObject("WlanLoading");
		Headless.Prefabs["NoCoinPrefab/NoCoinObj"] = NoCoinPrefab;
		Headless.Prefabs["Prefer/ObjPrefer"] = ObjPreferPrefab;
		Headless.Prefabs["Prefer/PreferPrefab"] = () => Prefab("PreferPrefab", "PreferSlot");
		Headless.Prefabs["Shop/VipPackSlot"] = VipPackSlotPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenShopPrefab/ShopSlot"] = ShopSlotPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenPointPrefab/PointSprite"] = () => SpritePrefab("PointSprite");
		Headless.Prefabs["MainScreenPrefabs/MainScreenPointPrefab/AdvertisementPoint"] = () => SpritePrefab("AdvertisementPoint");
		Headless.Prefabs["MainScreenPrefabs/MainScreenMissionPrefab/MissionPrefab"] = MissionPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenCarPartPrefab/ComponentSlot"] = ComponentSlotPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenCarPartPrefab/PartSlot"] = PartSlotPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenCarPartPrefab/BatchComponentSlot"] = BatchComponentSlotPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenAdvanceMaterialPrefab/AdvanceMaterialSlot"] = AdvanceMaterialSlotPrefab;
		Headless.Prefabs["MainScreenPrefabs/MainScreenBlueTexture/BlueTextureGetWaySlot"] = GetWaySlotPrefab;
		Headless.Prefabs["Reward/RewardPrefab"] = () => Prefab("RewardPrefab", "RewardSlot");
		Headless.Prefabs["Wharf/WharfRewardSlot"] = () => Prefab("WharfRewardSlot", "WharfRewardSlot");
		Headless.Prefabs["Wharf/WharfLockCard"] = WharfLockCardPrefab;
		Headless.Prefabs["GameModeSelect/YaoQingSaiSlot"] = YaoQingSaiSlotPrefab;
		Headless.Prefabs["GameModeSelect/WhitePoint"] = () => SpritePrefab("WhitePoint");
		Headless.Prefabs["GameModeSelect/BlackPoint"] = () => SpritePrefab("BlackPoint");
		Headless.Prefabs["GameModeSelect/CarIconSprite"] = CarIconSpritePrefab;
		Headless.Prefabs["NewPlayerGuidePrefab/NewPlayerGuide"] = NewPlayerGuidePrefab;
		Headless.Prefabs["Music/BgMusic"] = BgMusicPrefab;
	}

	// ---------------------------------------------------------------- the scene

	static void MainScreenScene()
	{
		// The 3D part: the models the carousel clones by name, the car row it fills, the orbit camera.
		GameObject allCars = new GameObject("AllCars");
		foreach (string model in CarModels)
			CarModel(Headless.Child(allCars, model));
		GameObject cars = new GameObject("Cars");
		GameObject carRow = Headless.Child(cars, "CarRow");
		Component selectCar = Script(carRow, "MainScreenSelectCar");
		GameObject carCamera = Headless.Child(new GameObject("CameraPivot"), "Main Camera");
		carCamera.tag = "MainCamera";
		carCamera.AddComponent<Camera>();
		carCamera.transform.localPosition = new Vector3(0f, 1f, -5f);
		// Enabled only by the view-car button: its OnEnable reads MainScreenSelectCar.instance.
		Behaviour orbit = Script(carCamera, "CarRotateCamera") as Behaviour;
		if (orbit != null)
			orbit.enabled = false;

		GameObject uiRoot = new GameObject("UI Root");
		Component objManager = Script(uiRoot, "MainScreenObjManager");
		GameObject uiCamera = Headless.Child(uiRoot, "Camera");
		uiCamera.AddComponent<Camera>().orthographic = true;
		uiCamera.AddComponent<UICamera>();
		Script(uiCamera, "UICameraAdjust");
		GameObject container = Headless.Child(uiRoot, "Container");
		// On an object that is always active: the car screen's start button reads its instance
		// before the mode screen has ever been shown.
		Component modeManager = Script(container, "GameModeSelectManager");
		Script(Headless.Child(container, "Background"), "UIBackgrouneAdjust");

		GameObject top = Headless.Child(container, "Top");
		Component topData = Script(top, "MainScreenTopDataManager");
		Component topButton = Script(top, "MainScreenTopButtonManager");

		GameObject selectCarUI = SelectCarUI(container, carRow, selectCar, top);
		GameObject gameLevelSelect = GameLevelSelectUI(container, modeManager, top);
		GameObject[] panels = MainScreenPanels(container, top, topData);
		GameObject refit = RefitUI(container, top);
		GameObject wharf = WharfUI(container, selectCarUI);
		GameObject shop = ShopUI(container, top);
		ChatUI(container);
		ViewCarUI(container, selectCarUI, carCamera);

		// The top bar: wallet and level, the panel buttons, and the car port / back button.
		Wire(topData, "MainScreenObjs", panels);
		Wire(topData, "shopObj", shop);
		Move(topData, panels[8], "aboutLabel", "preferLabel");
		Move(topData, panels[6], "exchangeCodeInput");
		UIInput codeInput = panels[6].GetComponentInChildren<UIInput>(true);
		if (codeInput != null)
			codeInput.label = Widget<UILabel>(codeInput.gameObject, "Label");
		Button(top, "CoinButton", top, "CoinShopButton");
		Button(top, "DiamondButton", top, "DaimonShopButton");
		Button(top, "PlayerButton", top, "PlayerLevelButton");
		Button(top, "SettingButton", top, "OnClickSetButton");
		Button(top, "MissionButton", top, "MissionButton");
		Button(top, "VipButton", top, "VIPButton");
		Button(top, "ShopButton", top, "ShopButton");
		GameObject carPort = Button(top, "CarPortButton", top, "OnClickCarPortButton");
		Wire(topButton, "MainScreenCarPortButton", carPort.GetComponent<UIButton>());
		Move(topButton, carPort, "carPortSprite", "backSprite");
		Hide(carPort, "backSprite");
		// The scripts that open a panel deeper than the refit page set its entry themselves.
		GameObject refitFirst = refit.transform.Find("RefitFirst").gameObject;
		Wire(topButton, "panelObj", new GameObject[] { selectCarUI, refitFirst, null, null, null, null });

		Wire(objManager, "selectCarObj", selectCarUI);
		Wire(objManager, "gameLevelSelectObj", gameLevelSelect);
		Wire(objManager, "carsObj", cars);
	}

	/// <summary>The car screen: the carousel's name, grade, stars, lock and price, its arrows, buy, refit and start.</summary>
	static GameObject SelectCarUI(GameObject container, GameObject carRow, Component selectCar, GameObject top)
	{
		GameObject ui = Headless.Child(container, "SelectCar");
		Move(selectCar, ui, "_carType", "carNameLabel", "lockCarSprite", "characterGirl");
		Wire(selectCar, "carTypeAddSprite", Row<UISprite>(ui, "CarTypeAdd", 2));
		Wire(selectCar, "carStarNumSprites", Row<UISprite>(Headless.Child(ui, "Stars"), "Star", 5));
		GameObject left = Button(ui, "LeftButton", carRow, "OnClickLeftButton");
		left.AddComponent<UIPlayTween>();
		GameObject right = Button(ui, "RightButton", carRow, "OnClickRightButton");
		right.AddComponent<UIPlayTween>();
		Wire(selectCar, "leftButton", left.GetComponent<UIButton>());
		Wire(selectCar, "rightButton", right.GetComponent<UIButton>());
		GameObject buy = Button(ui, "BuyButton", carRow, "OnClickBuyButton");
		Wire(selectCar, "buyCarButton", buy.GetComponent<UIButton>());
		GameObject lockSprite = Headless.Child(ui, "lockCarSprite");
		Wire(selectCar, "carBuyPrice", new UILabel[] { Widget<UILabel>(lockSprite, "Price"), Widget<UILabel>(buy, "Price") });
		Wire(selectCar, "carPriceTokenSprite", new UISprite[] { Widget<UISprite>(lockSprite, "PriceToken"), Widget<UISprite>(buy, "PriceToken") });
		// The refit button of an owned car opens the refit panel, as the top bar's car port does.
		Wire(selectCar, "refitButton", Button(ui, "RefitButton", top, "OnClickCarPortButton").GetComponent<UIButton>());
		GameObject start = Button(ui, "StartButton", carRow, "OnClickStartButton");
		start.AddComponent<UIPlayTween>();
		Wire(selectCar, "startButton", start);
		GameObject pointBar = Headless.Child(ui, "PointBar");
		UIGrid points = Widget<UIGrid>(pointBar, "Points");
		points.cellWidth = 20f;
		Wire(selectCar, "carNumPointsParent", points.gameObject);
		Wire(selectCar, "yellowPointSprite", Widget<UISprite>(pointBar, "YellowPoint"));
		Wire(selectCar, "uiCamera", container.transform.parent.Find("Camera").GetComponent<UICamera>());

		// The bottom strip: the scrolling notice and the promotion banner.
		GameObject bottom = Headless.Child(ui, "Bottom");
		Component down = Script(bottom, "MainScreenDownButtonManager");
		GameObject ad = Button(bottom, "AdButton", bottom, "OnClickAdvertisementButton");
		ad.AddComponent<UISprite>().spriteName = "car_xuanche_tuiguang0";
		Wire(down, "advertisementButton", ad.GetComponent<UIButton>());
		Set(down, "dialog", new string[] { "欢迎来到赛车世界，选择你的赛车开始比赛吧！", "每日任务和成就奖励丰厚，完成后记得领取哦！", "充值成为VIP，比赛奖励、经验和翻牌次数都有加成！" });
		UILabel notice = Widget<UILabel>(bottom, "noticeLabel");
		notice.text = "欢迎来到赛车世界，选择你的赛车开始比赛吧！";
		notice.transform.localPosition = new Vector3(720f, 6f, 0f);
		Wire(down, "noticeLabel", notice);
		return ui;
	}

	/// <summary>
	/// The view-car mode: a touch on the car (beneath the UI, so outside the car screen that it hides)
	/// lets the camera orbit and shows a back button that restores the car screen.
	/// </summary>
	static void ViewCarUI(GameObject container, GameObject selectCarUI, GameObject carCamera)
	{
		GameObject viewCar = Headless.Child(container, "ViewCar");
		viewCar.AddComponent<BoxCollider>();
		Component onClick = Script(viewCar, "MainScreenOnClick");
		Wire(onClick, "UiGameObj", selectCarUI);
		Wire(onClick, "carCamera", carCamera);
		GameObject back = Button(viewCar, "BackButton", viewCar, "OnClickBack");
		UIPlayTween hideBack = back.AddComponent<UIPlayTween>();
		hideBack.disableWhenFinished = DisableCondition.DisableAfterForward;
		back.SetActive(false);
		UIPlayTween showBack = viewCar.AddComponent<UIPlayTween>();
		showBack.tweenTarget = back;
		showBack.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
	}

	/// <summary>
	/// The mode screens: mode choice, career chapters, daily invites, level confirm and the recommended
	/// cars. GameModeSelectManager (on Container) walks them back with ModeNum and gameModeObjs.
	/// </summary>
	static GameObject GameLevelSelectUI(GameObject container, Component modeManager, GameObject top)
	{
		GameObject ui = Headless.Child(container, "GameLevelSelect");
		ui.SetActive(false);
		GameObject modeSelect = Hide(ui, "ModeSelect");
		Widget<UILabel>(modeSelect, "Title").text = "选择模式";
		Button(modeSelect, "CareerButton", container, "OnClickCareerButton");
		Button(modeSelect, "CoinChallengeButton", container, "OnClickCoinChallengeButton");
		Button(modeSelect, "CompetitiveButton", container, "OnClickJingJiButton");
		Button(modeSelect, "RewardButton", container, "OnClickDaJiangButton");
		Button(ui, "CoinShopButton", top, "GameModeSelectCoinShopButton");
		Button(ui, "DiamondShopButton", top, "GameModeSelectDaimonShopButton");
		GameObject back = Button(ui, "BackButton", container, "OnClickBackButton");
		back.AddComponent<UIPlayTween>();
		Widget<UISprite>(back, "ReturnSprite");
		Hide(back, "BackSprite").AddComponent<UISprite>();

		GameObject career = CareerUI(ui);
		GameObject coinChallenge = DayInviteUI(ui);
		GameObject competitive = Hide(ui, "Competitive");
		Script(competitive, "Competitive");
		GameObject rewardMode = Hide(ui, "RewardMode");
		GameObject levelEnsure = Hide(ui, "LevelEnsure");
		GameObject recommendCar = Hide(ui, "RecommendCar");

		Component ensure = Script(levelEnsure, "LevelEnsure");
		GameObject ensureBack = Button(levelEnsure, "BackButton", levelEnsure, "OnClickBackButton");
		ensureBack.AddComponent<UIPlayTween>();
		Wire(ensure, "levelEnsureBackButton", ensureBack.GetComponent<UIButton>());
		// The panel to go back to per level type: career list, daily invites, championship.
		Wire(ensure, "gameModeObj", new GameObject[] { career.transform.GetChild(0).gameObject, coinChallenge, competitive });
		Wire(ensure, "selectCarObj", recommendCar);
		Wire(ensure, "sureButton", Button(levelEnsure, "SureButton", levelEnsure, "OnClickEnsure"));
		Button(levelEnsure, "SelectCarButton", levelEnsure, "SelectCar");
		Wire(ensure, "difficultSprite", Button(levelEnsure, "DifficultButton", levelEnsure, "OnClickDifficultButton").AddComponent<UISprite>());
		Wire(ensure, "leaveNum", Row<UISprite>(Headless.Child(levelEnsure, "leaveNumObj"), "LeaveNum", 5));
		Wire(ensure, "rewardGrid", Widget<UIGrid>(levelEnsure, "RewardGrid"));

		Component carChoice = Script(recommendCar, "GameModeSelectCar");
		Wire(carChoice, "levelEnsureObj", levelEnsure);
		Wire(carChoice, "carIconGrid", Widget<UIGrid>(recommendCar, "CarIconGrid"));
		Button(recommendCar, "BackButton", recommendCar, "OnClickBackButton");

		Wire(modeManager, "modeSelectObj", modeSelect);
		Wire(modeManager, "careerObj", career);
		Wire(modeManager, "CoinChallengeObj", coinChallenge);
		Wire(modeManager, "CompitiveObj", competitive);
		Wire(modeManager, "RewardObj", rewardMode);
		Wire(modeManager, "levelEnsureObj", levelEnsure);
		Wire(modeManager, "selectCarObj", recommendCar);
		Wire(modeManager, "backButton", back.GetComponent<UIButton>());
		Wire(modeManager, "gameModeObjs", new GameObject[4]);
		return ui;
	}

	/// <summary>
	/// Career: the chapter pages (ten chapters of six levels, as the data has) in a sprung panel, the
	/// page arrows and the markers of the level last played. Child 0 of Career is the list.
	/// </summary>
	static GameObject CareerUI(GameObject ui)
	{
		GameObject career = Hide(ui, "Career");
		GameObject list = Headless.Child(career, "CareerList");
		Component manager = Script(career, "CareerDataManager");
		Wire(manager, "careerListObj", list);
		GameObject panel = Headless.Child(list, "Panel");
		Wire(manager, "careerPanel", panel.AddComponent<UIPanel>());
		// NGUI adds the spring once the list has been dragged; the page arrows use it.
		panel.AddComponent<SpringPanel>().enabled = false;
		UIGrid grid = Widget<UIGrid>(panel, "Grid");
		grid.cellWidth = 1280f;
		Wire(manager, "careerGrid", grid);
		for (int chapter = 1; chapter <= 10; chapter++) {
			GameObject page = Headless.Child(grid.gameObject, "Chapter" + chapter);
			// The first children are the level slots; CareerDataList takes all but the last four.
			for (int level = 1; level <= 6; level++) {
				GameObject slot = Headless.Child(page, "Level" + level);
				slot.transform.localPosition = new Vector3(-500f + 100f * level, 0f, 0f);
				slot.AddComponent<BoxCollider>();
				foreach (string state in new[] { "lockObj", "passedObj", "passingObj", "redBossObj", "blueBossObj" })
					Hide(slot, state).AddComponent<UISprite>();
				Script(slot, "CareerDataSlot");
				Message(slot, slot, "OnClickSlot");
			}
			Hide(page, "lockChapterObj").AddComponent<UISprite>();
			Headless.Child(page, "normalPoint");
			Headless.Child(page, "expertPoint").SetActive(false);
			// The expert switch opens only once the chapter is finished (CareerDataList enables it).
			GameObject modes = Headless.Child(page, "expertToggle");
			modes.AddComponent<UIToggle>().enabled = false;
			Button(modes, "Normal", page, "OnClickNormalModeButton");
			Button(modes, "Expert", page, "OnClickExpertModeButton");
			Set(Script(page, "CareerDataList"), "ChapterNum", chapter);
		}
		Wire(manager, "leftButton", Button(list, "LeftButton", career, "OnClickLeftButton").GetComponent<UIButton>());
		Wire(manager, "rightButton", Button(list, "RightButton", career, "OnClickRightButton").GetComponent<UIButton>());
		Wire(manager, "signObj", Nodes(Headless.Child(panel, "Signs"), "Sign", 10));
		return career;
	}

	/// <summary>Daily invites: child 0 the list of invite slots, child 1 the difficulty choice.</summary>
	static GameObject DayInviteUI(GameObject ui)
	{
		GameObject coinChallenge = Hide(ui, "CoinChallenge");
		GameObject list = Headless.Child(coinChallenge, "DayInviteList");
		GameObject difficult = Hide(coinChallenge, "DayInviteDifficult");
		Component manager = Script(coinChallenge, "DayInviteDataManager");
		Wire(manager, "DayInviteListObj", list);
		Wire(manager, "DayInviteDifficultObj", difficult);
		Wire(manager, "dayInviteGrid", Widget<UIGrid>(list, "Grid"));
		Button(difficult, "DifficultButton", coinChallenge, "OnClickDifficultButton");
		Button(difficult, "BackButton", coinChallenge, "OnClickBackButton");
		return coinChallenge;
	}

	/// <summary>
	/// MainScreenTopDataManager.MainScreenObjs, in its order: settings, player level, WLAN, missions,
	/// team name, user agreement, activation code, quit, about, VIP. All start hidden.
	/// </summary>
	static GameObject[] MainScreenPanels(GameObject container, GameObject top, Component topData)
	{
		string[] names = { "Setting", "PlayerLevel", "Wlan", "Mission", "CarTeam", "UserAgreement", "ActiveCode", "Quit", "About", "Vip" };
		GameObject[] panels = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			panels[i] = Hide(container, names[i]);
			if (i != 7)
				Closer(panels[i], "CloseButton", panels[i]);
		}

		string[] titles = { "设置", null, "网络", "任务", "修改车队名", "用户协议", "兑换码", "确定要退出游戏吗？", "关于", "VIP" };
		for (int i = 0; i < names.Length; i++)
			if (titles[i] != null)
				Widget<UILabel>(panels[i], "Title").text = titles[i];

		GameObject setting = panels[0];
		Button(setting, "AboutButton", top, "AboutButton");
		Button(setting, "UserAgreementButton", top, "UserAboutButton");
		Button(setting, "ActiveCodeButton", top, "ActiveCodeButton");
		Button(setting, "WlanButton", top, "WlanNetButton");
		Button(setting, "MoreGamesButton", top, "MoreButton");
		Opener(setting, "QuitButton", panels[7]);

		// The profile: level, experience and badge; its rename button opens the team-name dialog.
		GameObject playerLevel = panels[1];
		Component player = Script(playerLevel, "MainScreenPlayerMessage");
		Wire(player, "playerLevelSprite", Row<UISprite>(playerLevel, "LevelDigit", 3));
		Button(playerLevel, "RenameButton", top, "CarTeamButton");
		GameObject carTeam = panels[4];
		UIInput nameInput = Widget<UIInput>(carTeam, "NameInput");
		nameInput.label = Widget<UILabel>(nameInput.gameObject, "Label");
		if (topData != null) {
			EventDelegate filter = new EventDelegate((MonoBehaviour)topData, "OnChangeText");
			filter.parameters[0].obj = nameInput;
			nameInput.onChange.Add(filter);
		}
		Wire(player, "carTeamNameInput", nameInput);
		Button(carTeam, "EnsureButton", playerLevel, "OnClickTeamNameEnsure");

		Widget<UILabel>(panels[2], "Label").text = "当前网络不可用，请检查网络设置后重试。";
		MissionUI(panels[3]);
		Widget<UILabel>(panels[5], "Label").text = "用户协议：请在游戏前仔细阅读并同意本协议的全部内容。";
		Button(panels[6], "ExchangeButton", top, "onClickExchangeButton");
		Button(panels[7], "EnsureButton", top, "QuitGame");
		Closer(panels[7], "CancelButton", panels[7]);
		VipUI(panels[9]);
		return panels;
	}

	/// <summary>Missions: the daily, achievement and activity tabs with their red dots, and the mission list.</summary>
	static void MissionUI(GameObject mission)
	{
		Component manager = Script(mission, "MainScreenMissionManager");
		UIToggle day = Toggle(mission, "DayToggle", 1, mission, "OnClickDayMission");
		day.value = true;
		UIToggle achieve = Toggle(mission, "AchieveToggle", 1, mission, "OnClickAchieveMission");
		UIToggle active = Toggle(mission, "ActiveToggle", 1, mission, "OnClickActiveMission");
		Wire(manager, "missionDayToggle", day);
		Wire(manager, "achievementToggle", achieve);
		Wire(manager, "activeToggle", active);
		UISprite[] dots = { Widget<UISprite>(day.gameObject, "RedDot"), Widget<UISprite>(achieve.gameObject, "RedDot"), Widget<UISprite>(active.gameObject, "RedDot") };
		foreach (UISprite dot in dots)
			dot.gameObject.SetActive(false);
		Wire(manager, "getRewardSprite", dots);
		Wire(manager, "missionGrid", Widget<UIGrid>(mission, "Grid"));
	}

	/// <summary>VIP: the tier, its perks and pack, the next tier's; each pack grid inside a scroll view.</summary>
	static void VipUI(GameObject vip)
	{
		Component manager = Script(vip, "VipManager");
		Wire(manager, "vipLevelSprites", Row<UISprite>(vip, "VipLevel", 2));
		Wire(manager, "nextVipLevelSprites", Row<UISprite>(vip, "NextVipLevel", 2));
		Wire(manager, "currentVipAddLabels", Row<UILabel>(vip, "VipAdd", 5));
		Wire(manager, "nextVipAddLabels", Row<UILabel>(vip, "NextVipAdd", 5));
		GameObject pack = Headless.Child(vip, "CurrentPack");
		pack.AddComponent<UIScrollView>();
		Wire(manager, "currentVipPackGrid", Widget<UIGrid>(pack, "Grid"));
		GameObject nextPack = Headless.Child(vip, "NextPack");
		nextPack.AddComponent<UIScrollView>();
		Wire(manager, "nextVipPackGrid", Widget<UIGrid>(nextPack, "Grid"));
	}

	/// <summary>
	/// Refit: MainScreenRefitManager on an always-active object (the car port reads its instance), with
	/// its panels hidden: the car's refit page, the equipment view and the part house (each with its own
	/// MainScreenPartHouseManager), the shared sale and advance panels, the blueprint panel, and the
	/// older four-part refit with its custom-plate panels.
	/// </summary>
	static GameObject RefitUI(GameObject container, GameObject top)
	{
		GameObject refit = Headless.Child(container, "Refit");
		Component manager = Script(refit, "MainScreenRefitManager");
		GameObject first = Hide(refit, "RefitFirst");
		GameObject partRefit = Hide(refit, "PartRefit");
		GameObject partHouse = Hide(refit, "PartHouse");
		GameObject sale = Hide(refit, "Sale");
		GameObject advance = Hide(refit, "Advance");
		GameObject blueTexture = Hide(refit, "BlueTexture");

		Wire(manager, "refitFirstObj", first);
		Wire(manager, "partRefitObj", partRefit);
		Wire(manager, "partHouseObj", partHouse);
		Wire(manager, "blueTextureObj", blueTexture);
		Move(manager, first, "carNameLabel", "carStrongPrice", "priceToken", "carType", "maxStrongSprite", "speedLabel", "speedSprite", "accLabel", "accSprite",
			"controlLabel", "controlSprite", "nitroLabel", "nitroSprite", "totalScore", "usualSpriteNum", "specialSpriteNum");
		Wire(manager, "strongSprite", Row<UISprite>(first, "Stone", 5));
		Wire(manager, "starSprite", Row<UISprite>(Headless.Child(first, "Stars"), "Star", 5));
		Wire(manager, "carTypeAddSprite", Row<UISprite>(first, "CarTypeAdd", 2));
		GameObject strong = Button(first, "StrongButton", refit, "CarStrong");
		Move(manager, strong, "strongOrAdvence");
		Button(first, "PartRefitButton", refit, "OnClickPartRefitButton");
		Wire(manager, "partHouseButton", Button(first, "PartHouseButton", refit, "OnClickPartHouseButton"));
		Move(manager, Button(first, "GeneralTextureButton", refit, "OnClickGeneralTexture"), "usualSprite");
		Move(manager, Button(first, "SpecialTextureButton", refit, "OnClickSpecialTexture"), "specialSprite");

		// The equipment view: the car's four component slots (engine, gearbox, tyre, nitro) and its score.
		Component equipView = Script(partRefit, "MainScreenPartHouseManager");
		GameObject[] equipment = new GameObject[4];
		string[] kinds = { "Engine", "Gearbox", "Tire", "Nitro" };
		for (int i = 0; i < 4; i++) {
			equipment[i] = Headless.Child(partRefit, kinds[i] + "Slot");
			// Child 0 shows an empty slot, child 1 the component.
			Headless.Child(equipment[i], "Empty");
			GameObject filled = Hide(equipment[i], "Filled");
			equipment[i].AddComponent<BoxCollider>();
			equipment[i].AddComponent<UIPlayTween>();
			Component slot = Script(equipment[i], "MainScreenEquipMentSlot");
			Move(slot, filled, "textureSprite", "bgSprite", "strongLevelLabel");
			Wire(slot, "starSprite", Row<UISprite>(filled, "Star", 5));
		}
		Wire(equipView, "equipmentObj", equipment);
		Wire(equipView, "equipmentScore", Row<UISprite>(Headless.Child(partRefit, "Score"), "Digit", 4));
		Wire(equipView, "saleObj", sale);
		Wire(equipView, "advanceObj", advance);
		Button(partRefit, "PartHouseButton", refit, "OnClickPartHouseButton");

		PartHouseUI(partHouse, refit, sale, advance);

		Script(sale, "MainScreenSellSlot");
		Button(sale, "SaleButton", sale, "OnClickSaleButton");
		Button(sale, "CloseButton", sale, "OnClickCloseButton");

		Component advanceManager = Script(advance, "MainScreenAdvanceManager");
		Wire(advanceManager, "leftStarSprites", Row<UISprite>(advance, "LeftStar", 5));
		Wire(advanceManager, "rightStarSprites", Row<UISprite>(advance, "RightStar", 5));
		Wire(advanceManager, "advanceGrid", Widget<UIGrid>(advance, "Grid"));
		GameObject advanceButton = Button(advance, "AdvanceButton", advance, "OnClickAdvanceButton");
		Closer(advance, "CloseButton", advance);

		// The sale panel is the component's detail: its strengthen, equip and forge (advance) buttons,
		// shared by both part house managers, call the equipment view's handlers.
		UIButton[] componentButtons = {
			Delegate(sale, "StrongButton", equipView, "OnClickStrongButton"), Delegate(sale, "EquipButton", equipView, "OnClickEquipButton"),
			Delegate(sale, "StrikeButton", equipView, "OnClickStrikeButton"), advanceButton.GetComponent<UIButton>()
		};
		foreach (Component view in new[] { equipView, partHouse.GetComponent("MainScreenPartHouseManager") }) {
			string[] fields = { "strongButton", "equipButton", "strikeButton", "advanceButton" };
			for (int i = 0; i < fields.Length; i++)
				Wire(view, fields[i], componentButtons[i]);
		}

		Script(blueTexture, "MainScreenMapTextureSlot");
		Button(blueTexture, "CloseButton", top, "OnClickBackButton");

		return refit;
	}

	/// <summary>The part house: part / component / blueprint pages, the component-type filter, pack size and batch sale.</summary>
	static void PartHouseUI(GameObject partHouse, GameObject refit, GameObject sale, GameObject advance)
	{
		Component house = Script(partHouse, "MainScreenPartHouseManager");
		Wire(house, "equipmentObj", new GameObject[0]);
		Wire(house, "equipmentScore", Row<UISprite>(Headless.Child(partHouse, "Score"), "Digit", 4));
		Wire(house, "saleObj", sale);
		Wire(house, "advanceObj", advance);
		GameObject pages = Headless.Child(partHouse, "Pages");
		Wire(house, "partToggle", Toggle(pages, "PartToggle", 2, partHouse, "OnClickPartButton"));
		UIToggle components = Toggle(pages, "ComponentToggle", 2, partHouse, "OnClickComponentButton");
		components.value = true;
		Wire(house, "componentToggle", components);
		Toggle(pages, "TextureToggle", 2, partHouse, "OnClickTextureButton");
		GameObject types = Headless.Child(partHouse, "TypeToggles");
		Wire(house, "allTopToggles", types);
		UIToggle all = Toggle(types, "AllToggle", 3, partHouse, "OnClickAllToggle");
		all.value = true;
		Wire(house, "allToggle", all);
		Wire(house, "engineToggle", Toggle(types, "EngineToggle", 3, partHouse, "OnClickEngineToggle"));
		Wire(house, "changeSpeedToggle", Toggle(types, "GearboxToggle", 3, partHouse, "ChangeSpeedToggle"));
		Wire(house, "tireToggle", Toggle(types, "TireToggle", 3, partHouse, "TireToggle"));
		Wire(house, "nitroToggle", Toggle(types, "NitroToggle", 3, partHouse, "NitroToggle"));
		Wire(house, "partGrid", Widget<UIGrid>(partHouse, "PartGrid"));
		Wire(house, "componentGrid", Widget<UIGrid>(partHouse, "ComponentGrid"));
		Wire(house, "textureGrid", Widget<UIGrid>(partHouse, "TextureGrid"));
		Button(partHouse, "AddPackButton", partHouse, "OnClickAddPackButton");
		Button(partHouse, "BatchSaleButton", partHouse, "OnClickBatchSale");
		GameObject batch = Hide(partHouse, "BatchSale");
		Wire(house, "batchSaleObj", batch);
		Wire(house, "batchSaleGrid", Widget<UIGrid>(batch, "Grid"));
		Button(batch, "EnsureButton", partHouse, "EnsureBatchSaleResult");
		Button(batch, "CloseButton", partHouse, "CloseBatchButton");
		Button(partHouse, "CloseButton", refit, "OnClickPartHouseCloseButton");
	}

	/// <summary>
	/// The wharf: WharfManager on an always-active object, its four panels hidden: the crate list
	/// (opened from the car screen), the preview with prices, the opening and the dealt cards.
	/// </summary>
	static GameObject WharfUI(GameObject container, GameObject selectCarUI)
	{
		GameObject wharf = Headless.Child(container, "Wharf");
		Component manager = Script(wharf, "WharfManager");
		GameObject list = Hide(wharf, "List");
		GameObject second = Hide(wharf, "Preview");
		GameObject third = Hide(wharf, "Opening");
		GameObject fourth = Hide(wharf, "Cards");
		Wire(manager, "wharfFirstObj", list);
		Wire(manager, "wharfSecondObj", second);
		Wire(manager, "wharfThirdObj", third);
		Wire(manager, "wharfFourthObj", fourth);
		Opener(selectCarUI, "WharfButton", list);
		Closer(list, "CloseButton", list);
		string[] crates = { "Normal", "High", "Time" };
		UILabel[] one = new UILabel[3], ten = new UILabel[3];
		UISprite[] tokens = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			GameObject crate = Button(list, crates[i] + "Button", wharf, "OnClick" + crates[i] + "Container");
			one[i] = Widget<UILabel>(crate, "OnePrice");
			ten[i] = Widget<UILabel>(crate, "TenPrice");
			tokens[i] = Widget<UISprite>(crate, "Token");
		}
		Wire(manager, "buyOneContainerPriceLabel", one);
		Wire(manager, "buyTenContainerPriceLabel", ten);
		Wire(manager, "tokenSprite", tokens);
		Move(manager, list, "rightButtonObj");

		Component preview = Script(second, "WharfRewardCard");
		GameObject strip = Headless.Child(second, "Strip");
		strip.AddComponent<UIPanel>();
		Wire(preview, "wharfGrid", Widget<UIGrid>(strip, "Grid"));
		Wire(preview, "tokenSprite", Row<UISprite>(second, "Token", 2));
		Wire(preview, "priceLabel", Row<UILabel>(second, "Price", 2));
		Button(second, "BuyOneButton", wharf, "OnClickBuyOneContainer");
		Button(second, "BuyTenButton", wharf, "OnClickBuyTenContainer");
		Button(second, "CloseButton", wharf, "OnClickCloseSecondButton");

		UITexture boxTexture = Widget<UITexture>(third, "BoxTexture");
		GameObject box = Hide(boxTexture.gameObject, "Box");
		Wire(manager, "boxSprite", box.AddComponent<SpriteRenderer>());
		Move(manager, third, "texture");
		Button(third, "OpenButton", wharf, "OpenContainer");

		// Ten cards go in the grid; a single card is put on the panel itself.
		Component cards = Script(fourth, "WharfLockCard");
		Wire(cards, "luckCardGrid", Widget<UIGrid>(fourth, "Grid"));
		Wire(cards, "forthObj", fourth);
		GameObject buttons = Headless.Child(fourth, "Buttons");
		Wire(cards, "buttonObj", buttons);
		Button(buttons, "ContinueButton", wharf, "OnClickContinue");
		Move(cards, Button(buttons, "BuyAgainButton", fourth, "OnClickBuyAgain"), "priceLabel", "tokenSprite");
		Button(buttons, "PreviewButton", wharf, "OnClickBuyAgain");
		return wharf;
	}

	/// <summary>The shop: coin and diamond tabs over one grid; closing goes through the top bar's back.</summary>
	static GameObject ShopUI(GameObject container, GameObject top)
	{
		GameObject shop = Hide(container, "Shop");
		Component manager = Script(shop, "MainScreenShopManager");
		UIToggle coin = Toggle(shop, "CoinToggle", 5, shop, "OnClickCoinButton");
		coin.value = true;
		Wire(manager, "coinToggle", coin);
		Wire(manager, "daimonToggle", Toggle(shop, "DiamondToggle", 5, shop, "OnClickDaimonButton"));
		Wire(manager, "shopGrid", Widget<UIGrid>(shop, "Grid"));
		Button(shop, "CloseButton", top, "OnClickBackButton");
		return shop;
	}

	/// <summary>The story dialogue, shown on arrival: each touch shows the next line, and the last one closes it.</summary>
	static void ChatUI(GameObject container)
	{
		GameObject chat = Headless.Child(container, "Chat");
		Script(chat, "MainScreenChatManager");
		Button(chat, "NextButton", chat, "OnClickDown");
	}

	// ---------------------------------------------------------------- the prefabs

	static GameObject GeneralButtonPrefab()
	{
		GameObject go = Prefab("GeneralButton", "GeneralManager");
		Button(go, "EnsureButton", go, "OnClickEnsureButton");
		Button(go, "CloseButton", go, "OnCloseButton");
		return go;
	}

	static GameObject GeneralNoticeFramePrefab()
	{
		GameObject go = Prefab("GeneralNoticeFrame", "GeneralNotice");
		Button(go, "EnsureButton", go, "OnClickEnsureButton");
		return go;
	}

	static GameObject NoCoinPrefab()
	{
		GameObject go = new GameObject("NoCoinObj");
		Widget<UILabel>(go, "Label").text = "金币不足";
		return go;
	}

	static GameObject ObjPreferPrefab()
	{
		GameObject go = Prefab("ObjPrefer", "PreferManager");
		Closer(go, "CloseButton", go);
		return go;
	}

	static GameObject VipPackSlotPrefab()
	{
		GameObject go = Prefab("VipPackSlot", "VipRewardSlot");
		go.AddComponent<UIDragScrollView>();
		return go;
	}

	static GameObject ShopSlotPrefab()
	{
		GameObject go = new GameObject("ShopSlot");
		go.AddComponent<BoxCollider>();
		Wire(Script(go, "ShopSlot"), "starSprite", Row<UISprite>(go, "Star", 3));
		return go;
	}

	static GameObject SpritePrefab(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<UISprite>();
		return go;
	}

	/// <summary>A mission row; its state marks are in progress, claim (a button) and claimed.</summary>
	static GameObject MissionPrefab()
	{
		GameObject go = new GameObject("MissionPrefab");
		Component slot = Script(go, "MainScreenMissionSlot");
		GameObject claim = Button(go, "GetButton", go, "OnClickGetMissionButton");
		claim.AddComponent<UISprite>();
		Wire(slot, "missionStateSprites", new GameObject[] { Widget<UISprite>(go, "InComplete").gameObject, claim, Widget<UISprite>(go, "Completed").gameObject });
		UISprite coin = Widget<UISprite>(go, "CoinReward");
		UISprite diamond = Widget<UISprite>(go, "DiamondReward");
		Wire(slot, "rewardTypeSprites", new UISprite[] { coin, diamond });
		Wire(slot, "rewardCoinNumSprites", Row<UISprite>(coin.gameObject, "Digit", 5));
		Wire(slot, "rewardDiamonNumSprites", Row<UISprite>(diamond.gameObject, "Digit", 5));
		return go;
	}

	static GameObject ComponentSlotPrefab()
	{
		GameObject go = new GameObject("ComponentSlot");
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIPlayTween>();
		Component slot = Script(go, "MainScreenComponentHouseSlot");
		Wire(slot, "starSprites", Row<UISprite>(go, "Star", 5));
		Move(slot, Button(go, "SelectButton", go, "OnClickSelect"), "selectSprite");
		return go;
	}

	static GameObject PartSlotPrefab()
	{
		GameObject go = new GameObject("PartSlot");
		go.AddComponent<BoxCollider>();
		Component slot = Script(go, "MainScreenPartHouseSlot");
		Wire(slot, "starSprites", Row<UISprite>(go, "Star", 5));
		Move(slot, Button(go, "SelectButton", go, "OnClickSelect"), "selectSprite");
		return go;
	}

	static GameObject BatchComponentSlotPrefab()
	{
		GameObject go = Prefab("BatchComponentSlot", "MainScreenBatchSlot");
		Wire(go.GetComponent("MainScreenBatchSlot"), "starSprites", Row<UISprite>(go, "Star", 5));
		return go;
	}

	static GameObject AdvanceMaterialSlotPrefab()
	{
		GameObject go = new GameObject("AdvanceMaterialSlot");
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIPlayTween>();
		Script(go, "MainScreenAdvanceSlot");
		return go;
	}

	static GameObject GetWaySlotPrefab()
	{
		GameObject go = new GameObject("BlueTextureGetWaySlot");
		go.AddComponent<BoxCollider>();
		Script(go, "MainScreenPartGetWay");
		return go;
	}

	/// <summary>A crate card: a touch flips it (the TweenScale on its background), then shows its face.</summary>
	static GameObject WharfLockCardPrefab()
	{
		GameObject go = new GameObject("WharfLockCard");
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIDragScrollView>();
		Component slot = Script(go, "WharfLockCardSlot");
		UISprite background = Widget<UISprite>(go, "bgSprite");
		TweenScale flip = background.gameObject.AddComponent<TweenScale>();
		flip.from = Vector3.one;
		flip.to = new Vector3(0f, 1f, 1f);
		flip.duration = 0.25f;
		flip.enabled = false;
		if (slot != null)
			flip.onFinished.Add(new EventDelegate((MonoBehaviour)slot, "TurnLockCard"));
		Wire(slot, "bgSprite", background);
		Wire(slot, "turnCardObj", Hide(go, "Face"));
		Wire(slot, "whiteSprite", Hide(go, "White").AddComponent<UISprite>());
		return go;
	}

	static GameObject YaoQingSaiSlotPrefab()
	{
		GameObject go = new GameObject("YaoQingSaiSlot");
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIPlayTween>();
		Component slot = Script(go, "DayInviteSlot");
		Wire(slot, "canUseNum", Row<UISprite>(go, "CanUse", 3));
		Texture[] textures = new Texture[3];
		string[] names = { "ShangJinSai", "GhostSai", "PoliceSai" };
		for (int i = 0; i < 3; i++) {
			textures[i] = new Texture();
			textures[i].name = names[i];
		}
		Set(slot, "textures", textures);
		return go;
	}

	static GameObject CarIconSpritePrefab()
	{
		GameObject go = new GameObject("CarIconSprite");
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIPlayTween>();
		Wire(Script(go, "GameModeSelectCarSlot"), "starSprites", Row<UISprite>(go, "Star", 5));
		return go;
	}

	/// <summary>The guide overlay: a touch on its button goes to the next step.</summary>
	static GameObject NewPlayerGuidePrefab()
	{
		GameObject go = new GameObject("NewPlayerGuide");
		Component guide = Script(go, "NewPlayerGuideManager");
		GameObject next = Button(go, "GuideButton", go, "OnClickNextGuide");
		Wire(guide, "guideButton", next.GetComponent<UIButton>());
		UISprite[] black = Row<UISprite>(go, "Black", 5);
		foreach (UISprite sprite in black)
			sprite.gameObject.SetActive(false);
		Wire(guide, "newGuideBlackSprites", black);
		Wire(guide, "finger", Hide(go, "Finger"));
		return go;
	}

	static GameObject BgMusicPrefab()
	{
		GameObject go = new GameObject("BgMusic");
		go.tag = "BgMusic";
		go.AddComponent<AudioSource>();
		return go;
	}

	// ---------------------------------------------------------------- building blocks

	/// <summary>A named child carrying an engine or NGUI component (made if missing).</summary>
	static T Widget<T>(GameObject parent, string path) where T : Component
	{
		GameObject go = Headless.Child(parent, path);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A named child that starts hidden (a panel that the code or an opener shows).</summary>
	static GameObject Hide(GameObject parent, string path)
	{
		GameObject go = Headless.Child(parent, path);
		go.SetActive(false);
		return go;
	}

	/// <summary>children prefix0..prefix(n-1), each with a T.</summary>
	static T[] Row<T>(GameObject parent, string prefix, int n) where T : Component
	{
		T[] row = new T[n];
		for (int i = 0; i < n; i++)
			row[i] = Widget<T>(parent, prefix + i);
		return row;
	}

	static GameObject[] Nodes(GameObject parent, string prefix, int n)
	{
		GameObject[] nodes = new GameObject[n];
		for (int i = 0; i < n; i++)
			nodes[i] = Headless.Child(parent, prefix + i);
		return nodes;
	}

	/// <summary>A UIButtonMessage: a touch on go sends method to target.</summary>
	static void Message(GameObject go, GameObject target, string method)
	{
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = method;
	}

	/// <summary>A button (collider, UIButton) whose touch sends method to the object of the script that handles it.</summary>
	static GameObject Button(GameObject parent, string path, GameObject target, string method)
	{
		GameObject go = Headless.Child(parent, path);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		Message(go, target, method);
		return go;
	}

	/// <summary>A button whose UIButton calls the script's method on a touch (an onClick wired in the inspector), also while the script's panel is hidden.</summary>
	static UIButton Delegate(GameObject parent, string path, Component script, string method)
	{
		GameObject go = Headless.Child(parent, path);
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		if (script != null)
			button.onClick.Add(new EventDelegate((MonoBehaviour)script, method));
		return button;
	}

	/// <summary>A toggle of a radio group whose touch also sends method to target.</summary>
	static UIToggle Toggle(GameObject parent, string path, int group, GameObject target, string method)
	{
		GameObject go = Headless.Child(parent, path);
		go.AddComponent<BoxCollider>();
		UIToggle toggle = go.AddComponent<UIToggle>();
		toggle.group = group;
		Message(go, target, method);
		return toggle;
	}

	/// <summary>A close button: an NGUI play-tween that hides the panel.</summary>
	static GameObject Closer(GameObject parent, string path, GameObject panel)
	{
		GameObject go = Headless.Child(parent, path);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		UIPlayTween tween = go.AddComponent<UIPlayTween>();
		tween.tweenTarget = panel;
		tween.disableWhenFinished = DisableCondition.DisableAfterForward;
		return go;
	}

	/// <summary>An open button: an NGUI play-tween that shows the panel.</summary>
	static GameObject Opener(GameObject parent, string path, GameObject panel)
	{
		GameObject go = Headless.Child(parent, path);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		UIPlayTween tween = go.AddComponent<UIPlayTween>();
		tween.tweenTarget = panel;
		tween.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
		return go;
	}

	static FieldInfo FieldOf(Component script, string field)
	{
		for (Type t = script.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (f != null)
				return f;
		}
		throw new ArgumentException(script.GetType().Name + " has no field " + field);
	}

	static GameObject ObjectOf(object value)
	{
		if (value is GameObject)
			return (GameObject)value;
		return value is Component ? ((Component)value).gameObject : null;
	}

	/// <summary>
	/// A reference the scene sets: the field points at value, and the blank placeholder that the
	/// placeholder rule made for it (a child named after the field) goes away.
	/// </summary>
	static void Wire(Component script, string field, object value)
	{
		if (script == null)
			return;
		FieldInfo f = FieldOf(script, field);
		GameObject old = ObjectOf(f.GetValue(script));
		f.SetValue(script, value);
		if ((object)old != null && old.name == field && old.transform.parent == script.transform && !ReferenceEquals(old, ObjectOf(value)))
			Object.DestroyImmediate(old);
	}

	/// <summary>Puts the placeholders of those fields (widgets the code only writes into) under another object.</summary>
	static void Move(Component script, GameObject under, params string[] fields)
	{
		if (script == null)
			return;
		foreach (string field in fields)
			ObjectOf(FieldOf(script, field).GetValue(script)).transform.SetParent(under.transform, false);
	}
}
