using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Issue 11: the career map, expert mode, daily invites and the level confirm, played through the
// host's MainScreen scene as a player clicks them.
public class CareerTests
{
	/// <summary>
	/// Paths are built by joining onto these prefixes; Dialog is the cloned confirm dialog that
	/// opens under UI Root.
	/// </summary>
	const string Ui = "UI Root/Container/", Select = Ui + "GameLevelSelect/", Ensure = Select + "LevelEnsure/";
	const string Grid = Select + "Career/CareerList/Panel/Grid/", Dialog = "UI Root/GeneralButton(Clone)/";
	/// <summary>
	/// No trailing slash, so the same path can be clicked and can also have a child such as
	/// /CanUse0 appended.
	/// </summary>
	const string Invite = Select + "CoinChallenge/DayInviteList/Grid/YaoQingSaiSlot(Clone)";

	/// <summary>
	/// Built anew on every call, so each read goes through initUserMessage again rather than
	/// reusing an earlier object.
	/// </summary>
	static UserHelper User() { UserHelper u = new UserHelper(); u.initUserMessage(); return u; }
	/// <summary>
	/// Six levels per chapter: index = (chapter - 1) * 6 + level - 1, so Chapter3/Level3 is index
	/// 14 and Chapter10/Level6 is 59.
	/// </summary>
	static List<LevelData> Levels() { return LevelDataHelper.getLevelDataList(0, "基础关卡"); }

	static void Career()
	{
		Game.Click(Ui + "SelectCar/StartButton");
		Game.Click(Select + "ModeSelect/CareerButton");
	}

	// Chapter 1 finished, as its diamond unlock leaves it; that opens its expert mode.
	static void ChapterOneFinished()
	{
		LevelDataHelper.updateLevelChapterState(1, Levels()[6], 0, 1);
	}

	[Fact]
	public void LevelsAndChaptersUnlockForDiamondsTooFewAreRefusedAndTheyStayAfterARelaunch()
	{
		// The folder is kept so the relaunch further down reads what these clicks saved.
		string data = Game.MainScreen();
		Career();
		Game.Click(Grid + "Chapter1/Level2");
		Assert.Contains(Dialog + "descriptLabel = \"是否花费5钻石解锁该关卡？\"", Program.Show());
		Game.Click(Dialog + "EnsureButton");
		Game.Click(Grid + "Chapter2/Level1");
		Assert.Contains(Dialog + "descriptLabel = \"是否花费25钻石解锁本章全部关卡？\"", Program.Show());
		Game.Click(Dialog + "EnsureButton");
		// After the 5 and 25 diamond unlocks, 20 are left (asserted after the relaunch), which is
		// too few for this chapter's unlock, so its Ensure gives the toast instead.
		Game.Click(Grid + "Chapter3/Level3");
		Assert.Contains("[device] pushToast 钻石不足", MissionShopTests.Stderr(() => Game.Click(Dialog + "EnsureButton")));

		Game.Launch(data);
		Career();
		string[] shown = Program.Show();
		Assert.Contains(Ui + "Top/diamonLabel = \"20\"", shown);
		Assert.Contains(Grid + "Chapter1/Level2/passingObj []", shown);
		Assert.Contains(Grid + "Chapter2/Level6/blueBossObj []", shown);
		Assert.Contains(Grid + "Chapter3/Level1/passingObj []", shown);
		Assert.Contains(Grid + "Chapter3/Level3/lockObj []", shown);
		// The states read back match the markers shown: levels showing passingObj hold 2, the
		// locked Chapter3/Level3 holds 0.
		Assert.Equal(new[] { 1, 2, 1, 2, 0 }, new[] { Levels()[0].LevelState, Levels()[1].LevelState, Levels()[11].LevelState, Levels()[12].LevelState, Levels()[14].LevelState });
	}

	// The page (chapter n at x = -100 - (n - 1) * 1280) the career list has sprung to.
	static float Page()
	{
		// Two seconds let the list's spring motion settle before its position is read.
		Headless.Run(2f);
		return Program.Find(Select + "Career/CareerList/Panel").transform.localPosition.x;
	}

	[Fact]
	public void TheCareerListOpensOnTheLastChosenChapterAndAWhereToGetLevelTurnsItBackToItsChapter()
	{
		Game.MainScreen();
		// Passing Levels()[chapter * 6], the next chapter's first level, marks chapters 1 to 3
		// finished, so Chapter 4 can be chosen.
		for (int chapter = 1; chapter <= 3; chapter++)
			LevelDataHelper.updateLevelChapterState(chapter, Levels()[chapter * 6], 0, 1);
		Career();
		Game.Click(Grid + "Chapter4/Level1");
		// Reloading MainScreen takes two frames: the scene switches at the end of the first, and
		// pending Starts run in the second.
		Application.LoadLevel("MainScreen");
		Headless.Frame();
		Headless.Frame();
		Career();
		// Chapter 4 by the rule above: -100 - 3 * 1280 = -3940.
		Assert.Equal(-3940f, Page());
		Game.Click(Select + "BackButton");
		Game.Click(Select + "BackButton");
		Game.Click(Ui + "Top/CarPortButton");
		Game.Click(Ui + "Refit/RefitFirst/GeneralTextureButton");
		Game.Click(Ui + "Refit/BlueTexture/getWayGrid/BlueTextureGetWaySlot0");
		Game.Click(Dialog + "EnsureButton");
		Assert.NotNull(Program.Find(Select + "Career/CareerList/Panel/Signs/Sign0"));
		// The where-to-get route lands on Chapter 1's page: -100 - 0 * 1280.
		Assert.Equal(-100f, Page());
	}

	[Fact]
	public void TheConfirmShowsTheLevelsConditionAndRewardsAndTheCarChooserRefusesADiamondCarWithoutDiamonds()
	{
		Game.MainScreen();
		ChapterOneFinished();
		Career();
		// A reward listed twice is shown once, and the rewards after it still are.
		LevelData level = Levels()[6];
		int[] cards = level.TurnCardID;
		// cards[0] appears twice, so three distinct rewards remain, which the count of bgSprite
		// lines checks.
		level.TurnCardID = new[] { cards[0], cards[1], cards[0], cards[3] };
		Game.Click(Grid + "Chapter2/Level1");
		// Restored as soon as the confirm has been built from it, so later steps read the real
		// card list.
		level.TurnCardID = cards;
		string[] shown = Program.Show();
		Assert.Contains(Ensure + "levelDescriptLabel = \"以第3名或更好的名次到达终点\"", shown);
		Assert.Contains(Ensure + "RewardGrid/RewardPrefab(Clone)/rewardSprite [car_gaizhuang_yinqing]", shown);
		Assert.Equal(3, Array.FindAll(shown, l => l.StartsWith(Ensure + "RewardGrid/RewardPrefab(Clone)/bgSprite")).Length);
		// Chapter 2's first level is the seventh.
		Assert.Equal(7, LevelEnsure.CurrentLevelNum());
		Game.Click(Ensure + "SelectCarButton");
		string log = MissionShopTests.Stderr(() => Game.Click(Select + "RecommendCar/CarIconGrid/CarIconSprite(Clone)#2"));
		Assert.Contains("[device] pushToast 钻石不足", log);
		// A refused diamond car shows only the toast; no confirm dialog is opened.
		Assert.Null(Program.Find("UI Root/GeneralButton(Clone)"));
		Game.Click(Select + "BackButton");
		Game.Click(Select + "BackButton");
		Game.Click(Grid + "Chapter1/expertToggle/Expert");
		Game.Click(Grid + "Chapter1/Level1");
		shown = Program.Show();
		Assert.Contains(Ensure + "gameModeLabel = \"专家模式-胜者为王\"", shown);
		Assert.Contains(Ensure + "levelDescriptLabel = \"赛车耐久不为零到达终点\"", shown);
		// A car chosen and the chooser reopened: Back steps to the confirm, then to the map.
		Game.Click(Ensure + "SelectCarButton");
		Game.Click(Select + "RecommendCar/CarIconGrid/CarIconSprite(Clone)#1");
		Game.Click(Ensure + "SelectCarButton");
		Game.Click(Select + "BackButton");
		Assert.Contains(Ensure + "carName = \"风火轮\"", Program.Show());
		Game.Click(Select + "BackButton");
		Assert.NotNull(Program.Find(Grid + "Chapter1/Level1"));
	}

	// Plays the expert race opened from the confirm (track 1, no in-race tips) as RaceTests drives,
	// and takes the result page's rewards.
	static void ExpertRaceWon()
	{
		const string Hud = "GameInUI Root/Container/GameInMainUI/";
		PlayerPrefs.SetInt("Guide", 2);
		Game.Click(Ensure + "SureButton");
		RaceTests.Drive(120f);
		Headless.Run(8f);
		Game.Click(Hud + "GameOver/WinTop/ContinueButton");
		Game.Click(Hud + "GameOver/SelectCard/CardGrid/SelectRewardSlot(Clone)#1");
		Game.Click(Hud + "GameOver/SelectCard/ContinueButton");
		Headless.Run(2f);
		Assert.Equal("MainScreen", Application.loadedLevelName);
	}

	[Fact]
	public void AnExpertWinOpensTheNextExpertLevelAndAnExpertLevelUnlocksForTwoDiamonds()
	{
		string data = Game.MainScreen();
		ChapterOneFinished();
		Career();
		Game.Click(Grid + "Chapter1/expertToggle/Expert");
		Game.Click(Grid + "Chapter1/Level1");
		ExpertRaceWon();
		// Read after the race's rewards are taken, so the unlock below must lower it by exactly 2.
		int diamonds = User().diamondsNumber;
		Career();
		Game.Click(Grid + "Chapter1/expertToggle/Expert");
		Game.Click(Grid + "Chapter1/Level3");
		Assert.Contains(Dialog + "descriptLabel = \"是否花费2钻石解锁该关卡？\"", Program.Show());
		Game.Click(Dialog + "EnsureButton");
		Assert.Equal(diamonds - 2, User().diamondsNumber);

		Game.Launch(data);
		Career();
		Game.Click(Grid + "Chapter1/expertToggle/Expert");
		string[] shown = Program.Show();
		Assert.Contains(Grid + "Chapter1/Level2/passedObj []", shown);
		Assert.Contains(Grid + "Chapter1/Level3/passingObj []", shown);
		Assert.Contains(Grid + "Chapter1/Level4/lockObj []", shown);
		// One expert win gives the first expert chapter one passed level.
		Assert.Equal(1, LevelDataHelper.getExpertCareerLevelDataList()[0].PassLevelNum);
	}

	[Fact]
	public void TheLastCareerLevelWonIsFinishedAndOpensItsChaptersExpertMode()
	{
		Game.MainScreen();
		// Chapter 10 shown (chapter 9 begun) and its last level open.
		foreach (int id in new[] { 48, 59 }) {
			LevelData level = Levels()[id];
			level.LevelState = 2;
			level.updateDataMessage();
		}
		// Its rivals as quick as the first level's, so the race can be won as RaceTests drives.
		LevelData last = Levels()[59];
		int force = last.competitiveForce;
		last.competitiveForce = Levels()[0].competitiveForce;
		Career();
		Game.Click(Grid + "Chapter10/Level6");
		ExpertRaceWon();
		// Restored after the race so the saved level keeps its own rival strength.
		last.competitiveForce = force;
		// State 1 marks the level as finished, unlike the 2 set above.
		Assert.Equal(1, Levels()[59].LevelState);
		Career();
		Game.Click(Grid + "Chapter10/expertToggle/Expert");
		// Expert mode opens (its first chapter-10 level is still to be unlocked).
		Assert.Contains(Grid + "Chapter10/lockChapterObj []", Program.Show());
	}

	[Fact]
	public void ADailyInviteWithNoTriesLeftIsRefusedAndItsTriesComeBackTheNextDay()
	{
		Game.MainScreen();
		// The invite's last try used today, as the result page saves it.
		LevelData invite = LevelDataHelper.getLevelDataList(1, "基础关卡")[0];
		invite.canUseNum = 0;
		invite.updateDataMessage();
		// Saving a used-up try stamps today's date, in yyyyMMdd form, as the invite's day.
		Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), LevelDataHelper.getLevelDataList(1, "基础关卡")[0].canUseDay);
		Game.Click(Ui + "SelectCar/StartButton");
		Game.Click(Select + "ModeSelect/CoinChallengeButton");
		Assert.Contains(Invite + "/CanUse0 [car_xuanguan3_cishu1]", Program.Show());
		Game.Click(Invite);
		// Going into the car chooser and backing out twice returns to the same invite confirm,
		// which the mode label shows.
		Game.Click(Ensure + "SelectCarButton");
		Game.Click(Select + "RecommendCar/BackButton");
		Game.Click(Ensure + "SelectCarButton");
		Game.Click(Select + "BackButton");
		Assert.Contains(Ensure + "gameModeLabel = \"赏金赛\"", Program.Show());
		Assert.Contains("[device] pushToast 挑战次数已用完", MissionShopTests.Stderr(() => Game.Click(Ensure + "SureButton")));
		Headless.Run(5f);
		Assert.Equal("MainScreen", Application.loadedLevelName);

		// The next day: the saved day is yesterday's.
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
		// The day is rewritten straight in the database to yesterday, so reloading MainScreen sees
		// a new day and gives the tries back, as CanUse2 shows.
		db.UpdateEncryptValuesById("基础关卡", new[] { "canUseDay" }, new[] { DateTime.Now.AddDays(-1).ToString("yyyyMMdd") }, "101");
		db.CloseConnection();
		Application.LoadLevel("MainScreen");
		Headless.Frame();
		Headless.Frame();
		Game.Click(Ui + "SelectCar/StartButton");
		Game.Click(Select + "ModeSelect/CoinChallengeButton");
		Assert.Contains(Invite + "/CanUse2 [car_xuanguan3_cishu0]", Program.Show());
	}
}
