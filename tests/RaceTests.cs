/*
 * End-to-end race tests that start from the main screen, click through the menus into a level, and
 * steer the player's kart by pressing and releasing the on-screen steer buttons. Afterwards they
 * check the printed UI tree, the loaded scene, PlayerPrefs and level data. Drive polls every 0.1 s
 * of simulated time and asks Ahead for a target point on the road data. StartRace walks the menus
 * in a fixed order.
 */
using System;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Path prefixes for the menu UI, the in-race HUD and the guide popup; node paths are built by
	/// appending to these.
	/// </summary>
	const string Ui = "UI Root/Container/";
	const string Hud = "GameInUI Root/Container/GameInMainUI/";
	const string Guide = "GameInUI Root/Container/NewPlayerGuide(Clone)/";

	/// <summary>
	/// Drives for that long, or until the result page or until done, as a player watching the road:
	/// holds the steer button toward the road four waypoints ahead (past a fork, on that branch) and
	/// lets go when the kart points at it. Until the race scene is up it only waits.
	/// </summary>
	internal static void Drive(float seconds, int branch = 0, Func<bool> done = null)
	{
		// The button currently held, so a command is sent only when the wanted side changes.
		string held = null;
		// Stops on the time limit, when a GameOver node appears, or when done returns true. t
		// counts simulated seconds in 0.1 steps, so 16 s is at most 160 passes.
		for (float t = 0; t < seconds && Program.Find(Hud + "GameOver") == null && (done == null || !done()); t += 0.1f) {
			string side = null;
			if (RoadInfo.g_currentRoad != null) {
				IKartObj kart = RoadInfo.g_currentRoad.GetPlayer();
				// x is the target's sideways offset in the kart's own space; negative means the
				// target is to the kart's left.
				float x = kart.transform.InverseTransformPoint(Ahead(kart, 4, branch)).x;
				// Dead zone of one unit: x = -0.5 holds nothing, x = -3 holds LeftButton.
				side = x < -1f ? "LeftButton" : x > 1f ? "RightButton" : null;
			}
			// Release comes before press, so switching sides never holds both buttons at once,
			// which the drift test below shows starts a drift.
			if (held != side && held != null)
				Program.Command("release " + Hud + held);
			if (held != side && side != null)
				Program.Command("press " + Hud + side);
			held = side;
			Headless.Run(0.1f);
		}
		// The last button is released on exit, but only if it still exists in the HUD.
		if (held != null && Program.Find(Hud + held) != null)
			Program.Command("release " + Hud + held);
	}

	/// <summary>The road n waypoints ahead of the kart; past the end of its branch, on that branch of the next segment.</summary>
	static Vector3 Ahead(IKartObj kart, int n, int branch)
	{
		RoadInfo.BranchInfo[] road = RoadInfo.g_currentRoad.roadData;
		// Example: waypoint 10 on a 12-point branch with n = 4 gives i = 14, which is waypoint 2
		// of the next segment.
		int i = kart.nCurrentWPIndexInBranch + n, seg = 0;
		if (i < kart.pCurrentBranch.Length)
			return kart.pCurrentBranch[i].position;
		// Finds the segment whose branch0 or branch1 is the kart's current branch.
		while (road[seg].branch0 != kart.pCurrentBranch && road[seg].branch1 != kart.pCurrentBranch)
			seg++;
		// The modulo wraps from the last segment back to the first.
		RoadInfo.BranchInfo next = road[(seg + 1) % road.Length];
		// A positive branch picks branch1 when the next segment has one; otherwise branch0.
		return (branch > 0 && next.branch1 != null ? next.branch1 : next.branch0)[i - kart.pCurrentBranch.Length].position;
	}

	/// <summary>From the main screen into a race: the mode button, then the level's button.</summary>
	static void StartRace(string mode, string level)
	{
		Game.Click(Ui + "SelectCar/StartButton");
		Game.Click(Ui + "GameLevelSelect/ModeSelect/" + mode);
		Game.Click(Ui + "GameLevelSelect/" + level);
		Game.Click(Ui + "GameLevelSelect/LevelEnsure/SureButton");
	}

	const string FirstCareerRace = "Career/CareerList/Panel/Grid/Chapter1/Level1";
	const string PoliceChase = "CoinChallenge/DayInviteList/Grid/YaoQingSaiSlot(Clone)#3";

	/// <summary>
	/// Looks up a level by id in list 1 from getLevelDataList.
	/// </summary>
	static LevelData DailyInvite(int id)
	{
		return LevelDataHelper.getLevelDataList(1).Find(l => l.id == id);
	}

	[Fact]
	public void TheFirstCareerRaceIsWonAndItsRewardsAreSaved()
	{
		// Guide is not preset here, so the race shows its tutorial tips.
		Game.MainScreen(false);
		StartRace("CareerButton", FirstCareerRace);
		Drive(16f);
		Assert.Equal(ToolsUtil.MAPLIANYOUCHANG, Application.loadedLevelName);
		// The first nitro lies before the first accelerator board: its tip comes first, then the board's.
		Assert.Contains(Guide + "guideLabel = \"吃到氮气瓶了！氮气会存进右下角的氮气槽。\"", Program.Show());
		Game.Click(Guide + "GuideButton");
		Game.Click(Guide + "GuideButton");
		Drive(3f);
		Assert.Contains(Guide + "guideLabel = \"压过加速带了！加速带会让赛车获得一段超级加速。\"", Program.Show());
		Game.Click(Guide + "GuideButton");
		Game.Click(Guide + "GuideButton");
		// After the 60 s drive, 8 more seconds let the result page settle before it is read.
		Drive(60f);
		Headless.Run(8f);
		Assert.Contains(Hud + "GameOver/WinTop/addExp = \"40\"", Program.Show());
		Assert.Contains(Hud + "RankPanel/rankPlayerSprite [car_youxinei_zi_1]", Program.Show());

		// Coins and the engine at weight 1 each: the engine can come first (the deal is seeded so it repeats).
		int[] weights = LevelEnsure.levelData.CardWeight;
		LevelEnsure.levelData.CardWeight = new[] { 1, 0, 0, 1 };
		UnityEngine.Random.InitState(2);
		Game.Click(Hud + "GameOver/WinTop/ContinueButton");
		LevelEnsure.levelData.CardWeight = weights;
		Game.Click(Hud + "GameOver/SelectCard/CardGrid/SelectRewardSlot(Clone)#1");
		Assert.Contains(Hud + "GameOver/SelectCard/CardGrid/SelectRewardSlot(Clone)/Face/nameLabel = \"普通引擎\"", Program.Show());
		Game.Click(Hud + "GameOver/SelectCard/ContinueButton");
		Headless.Run(2f);
		Assert.Equal("MainScreen", Application.loadedLevelName);
		UserHelper user = new UserHelper();
		user.initUserMessage();
		// The gold check is a lower bound, not an exact sum.
		Assert.True(user.goldNumber >= 5403);
		Assert.Equal(40, user.currentExp);
		// Guide ends at 2 after the tutorial, the value the other tests preset to skip it.
		Assert.Equal(2, PlayerPrefs.GetInt("Guide"));
	}

	[Fact]
	public void ASteerButtonHeldLeansTheCameraOnceAndBothHeldDriftWithTheSkidSound()
	{
		Game.MainScreen();
		PlayerPrefs.SetInt("Guide", 2);
		StartRace("CareerButton", FirstCareerRace);
		// Steering starts only after 6 s of race time.
		Headless.Run(6f);
		Program.Command("press " + Hud + "LeftButton");
		Headless.Run(1.5f);
		// Full left lock asks SetZRotation for -1, which the camera eases to 1.2 degrees of roll.
		Assert.Equal(-1.2f, Mathf.DeltaAngle(0f, Camera.main.transform.eulerAngles.z), 1);
		Program.Command("press " + Hud + "RightButton");
		Headless.Run(0.5f);
		Assert.True(RacingUI.instance.bDrift);
		KartController kart = (KartController)RoadInfo.g_currentRoad.GetPlayer();
		Assert.Equal(1f, kart.m_gmKart.transform.FindChild("SkidSoundObject").GetComponent<AudioSource>().volume);
		// Both buttons are released so none stays pressed after the test.
		Program.Command("release " + Hud + "RightButton");
		Program.Command("release " + Hud + "LeftButton");
	}

	[Fact]
	public void TheFirstMapsOuterBranchIsTakenThroughItsObstaclesAndQuarterPipe()
	{
		Game.MainScreen();
		PlayerPrefs.SetInt("Guide", 2);
		StartRace("CareerButton", FirstCareerRace);
		Headless.Run(4f);
		// Every rigidbody's position is saved before driving; any that has moved by the end was
		// hit.
		Rigidbody[] obstacles = UnityEngine.Object.FindObjectsOfType<Rigidbody>();
		Vector3[] placed = Array.ConvertAll(obstacles, o => o.transform.position);
		RoadInfo road = RoadInfo.g_currentRoad;
		// Drives toward branch 1 until the kart is on segment 1's branch1.
		Drive(60f, 1, () => road.GetPlayer().pCurrentBranch == road.roadData[1].branch1);
		Assert.Same(road.roadData[1].branch1, road.GetPlayer().pCurrentBranch);

		Drive(60f, 1);
		Assert.Contains(Hud + "GameOver/WinTop/winSprite []", Program.Show());
		Assert.True(road.GetPlayerAchievement().m_fFlyTimeTotal > 0.5f);
		string hit = "";
		// Arrays keep their order, so obstacles[i] is compared with its own starting position.
		for (int i = 0; i < obstacles.Length; i++)
			if (obstacles[i].transform.position != placed[i])
				hit += obstacles[i].tag + " ";
		Assert.Contains("WMZ_DynamicObstacle ", hit);
		Assert.Contains("WMZ_DynamicObstacle2 ", hit);
	}

	[Fact]
	public void APoliceChaseFinishedInTimeIsWon()
	{
		Game.MainScreen();
		PlayerPrefs.SetInt("Guide", 2);
		StartRace("CoinChallengeButton", PoliceChase);
		Drive(90f);
		Assert.Equal(ToolsUtil.MAPHUANGYUAN, Application.loadedLevelName);
		Assert.Contains(Hud + "GameOver/WinTop/winSprite []", Program.Show());
		// One win counts one pass and leaves 2 uses.
		Assert.Equal(1, DailyInvite(103).PassLevelNum);
		Assert.Equal(2, DailyInvite(103).canUseNum);
	}

	[Fact]
	public void AgainIsRefusedWithNoTriesLeft()
	{
		Game.MainScreen();
		LevelData police = DailyInvite(103);
		// Only one try is left, and updateDataMessage is called on the level after the change.
		police.canUseNum = 1;
		police.updateDataMessage();
		PlayerPrefs.SetInt("Guide", 2);
		StartRace("CoinChallengeButton", PoliceChase);
		// 200 s with no steering, so the race is not finished in time.
		Headless.Run(200f);
		Game.Click(Hud + "GameOver/WinTop/ContinueButton");
		Game.Click(Hud + "GameOver/FailTop/AgainButton");
		Headless.Run(3f);
		Assert.Equal(ToolsUtil.MAPHUANGYUAN, Application.loadedLevelName);
		Assert.NotNull(Program.Find(Hud + "GameOver/FailTop/AgainButton"));
		// The last try has been used, so the Again click keeps the fail page on the same map.
		Assert.Equal(0, DailyInvite(103).canUseNum);
	}

	[Fact]
	public void PauseStopsTheRaceItsSettingsSwitchTheControlAndContinueOrBackLeaveIt()
	{
		Game.MainScreen();
		StartRace("CareerButton", FirstCareerRace);
		Headless.Run(16f);
		Game.Click(Hud + "PauseButton");
		// Pause freezes time by setting timeScale to 0.
		Assert.Equal(0f, Time.timeScale);
		Game.Click(Hud + "Pause/ControlToggle");
		Game.Click(Hud + "Pause/MusicToggle");
		// CarControl 2 swaps the left and right buttons for a DriftButton.
		Assert.Equal(new[] { 2, 1 }, new[] { PlayerPrefs.GetInt("CarControl"), PlayerPrefs.GetInt("Music") });
		Assert.Null(Program.Find(Hud + "LeftButton"));
		Assert.NotNull(Program.Find(Hud + "DriftButton"));
		Game.Click(Hud + "Pause/ContinueButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Program.Find(Hud + "Pause"));

		Game.Click(Hud + "PauseButton");
		Game.Click(Hud + "Pause/BackButton");
		Headless.Run(3f);
		Assert.Equal("MainScreen", Application.loadedLevelName);
	}
}
