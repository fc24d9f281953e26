// The six race scenes ("GameIn_Map1_LianYouChang" .. "GameIn_Map6_TaiHu") and the prefabs that the race
// scripts instantiate: what the GameIn_Map*.unity files and their Resources prefabs would hold. Every
// map has the same scene but for its track (RoadInfo.m_roadCfg): the race camera, the HUD under
// "GameInUI Root/Container/GameInMainUI" (made before the road, whose Awake reports to it), the pause
// and result panels, and the road. The karts are made at run time by GmEvtHandler from the car models
// under GameInAllCars (kept from the main screen) and the police car prefab: CarModel gives a model
// the children the race code finds on it.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterGameIn()
	{
		GameInScene(ToolsUtil.MAPLIANYOUCHANG, RoadInfo.LevelCfg.Type_HUAGONGCHANG);
		GameInScene(ToolsUtil.MAPHUANGYUAN, RoadInfo.LevelCfg.TYPE_HUANGYUAN);
		GameInScene(ToolsUtil.MAPKUANGYEDUSHI, RoadInfo.LevelCfg.TYPE_KUANGYEDUSHI);
		GameInScene(ToolsUtil.MAPBALI, RoadInfo.LevelCfg.TYPE_BALI);
		GameInScene(ToolsUtil.MAPZHONGGUOFENG, RoadInfo.LevelCfg.TYPE_ZHONGGUOFENG);
		GameInScene(ToolsUtil.MAPTAIHU, RoadInfo.LevelCfg.TYPE_TaiHu);

		Headless.Prefabs["GameInProp/PoliceCar"] = () => CarModel(new GameObject("PoliceCar"));
		// Effects (the perfect-drive popup, pickups, sparks, dust) and other art: blank placeholders.
		foreach (string path in new[] { "GameInProp/CarPerfectDrive", "GameInProp/EatCoin", "GameInProp/EatNitro", "GameInProp/EatSpeed", "GameInProp/EatCheckPoint",
			"ParticleEffect/huohua", "ParticleEffect/huohua2", "ParticleEffect/luodihui", "GameIn/TimeObjectPrefab", "GameIn/AcceleObjPrefab", "DaoDan/missiles" })
			Headless.Prefabs[path] = () => new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Headless.Prefabs["WinGameOVer/SelectRewardSlot"] = SelectRewardSlotPrefab;
	}

	static void GameInScene(string scene, RoadInfo.LevelCfg track)
	{
		Headless.Scenes[scene] = () =>
		{
			Component camera = RaceCamera();
			RaceUI(camera);
			Set(Script(new GameObject("Road"), "RoadInfo"), "m_roadCfg", track);
		};
	}

	/// <summary>
	/// A kart model: an engine AudioSource, the effects that start hidden (gear change, drift, nitro,
	/// ghost), the pickup effects' parent, the mini-map point, the body with its Animator, the wheels
	/// and the two sound objects.
	/// </summary>
	static GameObject CarModel(GameObject model)
	{
		model.AddComponent<AudioSource>();
		Hide(model, "DangWei");
		Hide(model, "piaoyiTeXiao");
		Hide(model, "jiasu");
		Headless.Child(model, "EatExplosion");
		Headless.Child(model, "MiniMapPoint");
		Widget<Animator>(model, "CarBody");
		Headless.Child(model, "CarBody/NormalCar");
		Hide(model, "CarBody/Ghost");
		foreach (string wheel in IKartObj.g_strWheelId)
			Headless.Child(model, wheel);
		Widget<AudioSource>(model, "SkidSoundObject");
		Widget<AudioSource>(model, "SprintSoundObject");
		return model;
	}

	// ---------------------------------------------------------------- the scene

	/// <summary>The race camera: its clips (countdown and crash, pickups, background music) and the nitro streak.</summary>
	static Component RaceCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.AddComponent<Camera>().fieldOfView = 75f;
		go.AddComponent<AudioSource>().loop = true;
		Hide(go, "FengXian");
		Component camera = Script(go, "CameraController");
		Set(camera, "startAudio", Clips("start", 4));
		Set(camera, "propAudio", Clips("prop", 2));
		Set(camera, "BgGameInAudioClip", Clips("bg", 2));
		return camera;
	}

	static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++) {
			clips[i] = new AudioClip();
			clips[i].name = name + i;
		}
		return clips;
	}

	/// <summary>
	/// The HUD (GameInUI): the countdown sprite the camera finds by path, the win-condition panels with
	/// their numbers, the clock, speed, coins, drift and sprint counters, the HP and nitro bars, the
	/// steer, drift, nitro and pause buttons, the pause panel and the result panel. The UI camera
	/// carries the tilt steering, which checkControlMode switches on only in tilt mode.
	/// </summary>
	static void RaceUI(Component camera)
	{
		GameObject root = new GameObject("GameInUI Root");
		GameObject uiCameraObj = Headless.Child(root, "Camera");
		uiCameraObj.AddComponent<Camera>().orthographic = true;
		UICamera uiCamera = uiCameraObj.AddComponent<UICamera>();
		Script(uiCameraObj, "UICameraAdjust");
		Behaviour tilt = Script(uiCameraObj, "SteerGravity") as Behaviour;
		if (tilt != null)
			tilt.enabled = false;
		GameObject hud = Headless.Child(root, "Container/GameInMainUI");
		Component ui = Script(hud, "GameInUI");

		UISprite countdown = Widget<UISprite>(hud, "Sprite");
		countdown.spriteName = "car_youxineizi_3";
		Wire(camera, "startCameraNum", countdown.gameObject);

		// Top left, in GameInUI's order: rank, time (with the checkpoints), HP ("野蛮"), knock-outs.
		GameObject[] leftTop = { Headless.Child(hud, "RankPanel"), Headless.Child(hud, "TimePanel"), Headless.Child(hud, "HpPanel"), Headless.Child(hud, "KoPanel") };
		Wire(ui, "LeftTopObj", leftTop);
		Script(leftTop[0], "CarRank");
		Wire(ui, "totalCheckPoints", Row<UISprite>(leftTop[1], "TotalCheckPoint", 2));
		Wire(ui, "getedCheckPoint", Row<UISprite>(leftTop[1], "CheckPoint", 2));
		Move(ui, leftTop[2], "carHp");
		Wire(ui, "totalKoNum", Row<UISprite>(leftTop[3], "TotalKo", 2));
		Wire(ui, "getedKoNum", Row<UISprite>(leftTop[3], "Ko", 2));

		GameObject clock = Headless.Child(hud, "RunTime");
		Component runTime = Script(clock, "GameInRunTime");
		Wire(runTime, "runTimeSprite", Row<UISprite>(clock, "Digit", 6));
		Set(runTime, "isTimeScale", true);
		GameObject speed = Headless.Child(hud, "Speed");
		Wire(Script(speed, "SpeedUI"), "AcceleTexture", Row<UISprite>(speed, "Digit", 3));
		Wire(ui, "coinNumSprite", Row<UISprite>(Headless.Child(hud, "Coin"), "Digit", 4));
		GameObject drift = Headless.Child(hud, "DriftDistance");
		Wire(ui, "driftDistanceObj", drift);
		Wire(ui, "driftDistance", Row<UISprite>(drift, "Digit", 4));
		GameObject sprint = Headless.Child(hud, "SprintTime");
		Wire(ui, "sprintTimeObj", sprint);
		Wire(ui, "sprintTime", Row<UISprite>(sprint, "Digit", 4));
		GameObject broken = Headless.Child(hud, "CarBroken");
		Widget<UISprite>(broken, "HpBar");
		Wire(ui, "carBrokenObj", broken);

		// The steer buttons (the left one first, the turns of the tracks being to the left), the drift
		// button of tilt mode, and the nitro button with its glow.
		GameObject left = SteerButton(hud, "LeftButton", -1);
		GameObject right = SteerButton(hud, "RightButton", 1);
		GameObject driftButton = SteerButton(hud, "DriftButton", 0);
		Wire(ui, "leftButton", left);
		Wire(ui, "rightButton", right);
		Wire(ui, "driftSprite", driftButton);
		Wire(ui, "uiCamera", uiCamera);
		GameObject nitro = Button(hud, "AccelButton", hud, "OnClickAccelButton");
		Move(ui, nitro, "nitroYellowSprite", "nitroWhiteSprite", "nitroAccSprite");
		UISprite glow = Widget<UISprite>(nitro, "AccBg");
		glow.gameObject.AddComponent<TweenColor>().enabled = false;
		glow.gameObject.AddComponent<TweenScale>().enabled = false;
		Headless.Child(glow.gameObject, "Light");
		Wire(ui, "accBgGround", glow);
		Button(hud, "PauseButton", hud, "OnClickPause");

		PauseUI(hud, ui, left, right, driftButton, uiCamera);
		Wire(ui, "gameOverObj", ResultUI(hud));
	}

	/// <summary>A button held to steer (side -1 left, 1 right) or, with side 0, to drift.</summary>
	static GameObject SteerButton(GameObject parent, string path, int side)
	{
		GameObject go = Headless.Child(parent, path);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>();
		Set(Script(go, "SteerButton"), "nLRBtn", side);
		Message(go, go, "OnButtonDown");
		go.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		Message(go, go, "OnButtonnUp");
		go.GetComponents<UIButtonMessage>()[1].trigger = UIButtonMessage.Trigger.OnRelease;
		return go;
	}

	/// <summary>The pause panel: continue, back to the main screen, and the settings (GameInSet).</summary>
	static void PauseUI(GameObject hud, Component ui, GameObject left, GameObject right, GameObject driftButton, UICamera uiCamera)
	{
		GameObject pause = Hide(hud, "Pause");
		Wire(ui, "stopObj", pause);
		Button(pause, "ContinueButton", hud, "ContinueGame");
		Button(pause, "BackButton", hud, "OnClickBackToMainScreen");
		Component set = Script(pause, "GameInSet");
		Wire(set, "musicToggle", Toggle(pause, "MusicToggle", 0, pause, "OnClickMusicToggle"));
		Wire(set, "soundToggle", Toggle(pause, "SoundToggle", 0, pause, "OnClickSoundToggle"));
		Wire(set, "shakeToggle", Toggle(pause, "ShakeToggle", 0, pause, "OnShakeToggle"));
		Wire(set, "controlToggle", Toggle(pause, "ControlToggle", 0, pause, "ChangeControl"));
		Wire(set, "leftButton", left);
		Wire(set, "rightButton", right);
		Wire(set, "driftSprite", driftButton.GetComponent<UIButton>());
		Wire(set, "uiCamera", uiCamera);
		GameObject user = Hide(pause, "User");
		GameObject acode = Hide(pause, "Acode");
		Closer(user, "CloseButton", user);
		Closer(acode, "CloseButton", acode);
		Wire(set, "userObj", user);
		Wire(set, "acode", acode);
		Button(pause, "UserButton", pause, "OnClickUser");
		Button(pause, "AcodeButton", pause, "OnClickAcode");
	}

	/// <summary>
	/// The result panel (WinGameOverUI): the result page with the reward counters, the player's level
	/// and experience; the failure page (again, back); the reward cards (WinGameOverReward), whose
	/// button, shown after a card is turned, goes back to the main screen.
	/// </summary>
	static GameObject ResultUI(GameObject hud)
	{
		GameObject result = Hide(hud, "GameOver");
		Component win = Script(result, "WinGameOverUI");
		GameObject top = Headless.Child(result, "WinTop");
		Wire(win, "winTopSprite", top);
		Move(win, top, "winSprite", "loseSprite", "levelBgSprite", "expSprite", "addExp");
		Wire(win, "strackReward", Row<UISprite>(Headless.Child(top, "TrackReward"), "Digit", 5));
		Wire(win, "performanceReward", Row<UISprite>(Headless.Child(top, "PerformanceReward"), "Digit", 5));
		Wire(win, "addReward", Row<UISprite>(Headless.Child(top, "AddReward"), "Digit", 5));
		Wire(win, "totalReward", Row<UISprite>(Headless.Child(top, "TotalReward"), "Digit", 5));
		Wire(win, "playerLevelSprite", Row<UISprite>(Headless.Child(top, "PlayerLevel"), "Digit", 3));
		Button(top, "ContinueButton", result, "OnClickContinueButton");

		GameObject fail = Headless.Child(result, "FailTop");
		Wire(win, "failureTopSprite", fail);
		Button(fail, "AgainButton", result, "AgainOneTime");
		Button(fail, "BackButton", result, "BackToMainScreen");

		GameObject cards = Headless.Child(result, "SelectCard");
		Wire(win, "selectCardObj", cards);
		Component reward = Script(cards, "WinGameOverReward");
		Wire(reward, "cardGrid", Widget<UIGrid>(cards, "CardGrid"));
		Wire(reward, "continueButton", Button(cards, "ContinueButton", cards, "OnClickEnsureButton").GetComponent<UIButton>());
		return result;
	}

	// ---------------------------------------------------------------- the prefabs

	/// <summary>A reward card: a touch turns it (its back hides, its face with the reward shows).</summary>
	static GameObject SelectRewardSlotPrefab()
	{
		GameObject go = new GameObject("SelectRewardSlot");
		go.AddComponent<BoxCollider>();
		Component slot = Script(go, "WinGameOverCardSlot");
		GameObject face = Hide(go, "Face");
		Wire(slot, "rewardSprite", face.AddComponent<UISprite>());
		Move(slot, face, "nameLabel", "textureSpite", "numLabel");
		Wire(slot, "materialSprite", Hide(face, "Material").AddComponent<UISprite>());
		return go;
	}
}
