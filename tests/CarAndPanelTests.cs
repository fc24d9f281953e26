/*
 * Plays the main screen as a player would and checks both what it shows and what it saves. Each
 * test opens the screen with Game.MainScreen and clicks objects by path with Game.Click. It reads
 * label text and sprite names through Program.Find, then reads the player and cars back from
 * storage to confirm they were saved. Tests that change saved data themselves call Reload
 * afterwards so the screen picks up the change. Tests that expect network traffic note the
 * server's request count before acting, then poll for new entries under the list's lock, because
 * the requests arrive while the test is waiting.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 4: the main screen's top bar, car carousel, refit page, profile and settings panels,
// played through the host's MainScreen scene as a player clicks them.
public class CarAndPanelTests
{
	/// <summary>
	/// These are path prefixes that join by plain concatenation, so R + "speedLabel" gives "UI
	/// Root/Container/Refit/RefitFirst/speedLabel".
	/// </summary>
	const string C = "UI Root/Container/", R = C + "Refit/RefitFirst/", Strong = R + "StrongButton";
	/// <summary>
	/// The order here sets the order of the expected arrays in the refit tests: speed,
	/// acceleration, control, nitro, total score, then the price of the next strengthening step.
	/// </summary>
	static readonly string[] Stats = { "speedLabel", "accLabel", "controlLabel", "nitroLabel", "totalScore", "carStrongPrice" };

	/// <summary>
	/// When Program.Find gives null, as On expects for an absent object, this throws instead of
	/// returning text, so the test fails at the read.
	/// </summary>
	static string Label(string path) { return Program.Find(path).GetComponent<UILabel>().text; }
	static string[] Labels(string dir, params string[] names) { return names.Select(n => Label(dir + n)).ToArray(); }
	static string Sprite(string path) { return Program.Find(path).GetComponent<UISprite>().spriteName; }
	static bool On(string path) { return Program.Find(path) != null; }
	/// <summary>
	/// Each call builds a new UserHelper and loads it, so assertions see the values initUserMessage
	/// reads back, not a copy held by the screen.
	/// </summary>
	static UserHelper User() { UserHelper u = new UserHelper(); u.initUserMessage(); return u; }
	/// <summary>
	/// The id is used as a position in the stored car list.
	/// </summary>
	static UserCarData Car(int id) { return UserCarData.getUserCarDataList()[id]; }
	static int Parts(int baseId) { return PartData.getAllUserPartDataByBaseId(baseId).Count; }
	static void AddParts(int baseId, int n) { PartData.addPartDataMessage(PartData.getBasePartDataById(baseId), n, true); }
	static MainScreenTopDataManager Top { get { return MainScreenTopDataManager.instance; } }
	/// <summary>
	/// After loading the scene again, two frames run before any assertion reads the new objects.
	/// </summary>
	static void Reload() { Application.LoadLevel("MainScreen"); Headless.Frame(); Headless.Frame(); }

	/// <summary>Lets the game run until a request holding part reaches the game server (5 s at most).</summary>
	static void AwaitRequest(int before, string part)
	{
		// 50 tries of 0.1 s give the 5 s limit. On timeout the method returns quietly, and the
		// assertion that follows reports the missing request. Skip(before) limits the search to
		// requests added since the count was taken.
		for (int i = 0; i < 50; i++) {
			lock (Program.Server.Requests)
				if (Program.Server.Requests.Skip(before).Any(b => b.Contains(part)))
					return;
			Program.Wait(0.1f);
		}
	}

	static string Notice()
	{
		// The notice is read first and then dismissed with its ensure button, so the frame does
		// not stay over the screen.
		string text = Label("GeneralNoticeFrame(Clone)/noticeLabel");
		Game.Click("GeneralNoticeFrame(Clone)/EnsureButton");
		return text;
	}

	// Car 0 with its five stones done; the car screen reads the cars when the scene loads.
	static void FullyStrengthened()
	{
		// The car is saved before Reload so that the reloaded screen reads five stones.
		UserCarData car = Car(0);
		car.stoneNumber = 5;
		car.saveUserCarDataMessage();
		Reload();
	}

	[Fact]
	public void TheTopBarShowsThePlayersRowAndSavesEarningAndSpendingAtOnce()
	{
		Game.MainScreen();
		// These are the starting values: 5000 coins, 50 diamonds, the default team name and level
		// 1.
		Assert.Equal(new[] { "5000", "50", "新手车队", "1" }, Labels(C + "Top/", "coinLabel", "diamonLabel", "playerName", "playerLevelLabel"));
		Top.UpDateCoinLabel(300);
		Top.UpDateDiamonLabel(-20);
		// Adding 300 coins and taking 20 diamonds gives 5000 + 300 = 5300 and 50 - 20 = 30. The
		// next line re-reads storage to show both changes were saved straight away.
		Assert.Equal(new[] { "5300", "30" }, Labels(C + "Top/", "coinLabel", "diamonLabel"));
		Assert.Equal(new[] { 5300, 30 }, new[] { User().goldNumber, User().diamondsNumber });
	}

	[Fact]
	public void ExperiencePastALevelPaysTheTeamLevelRewardAndShowsTheNotice()
	{
		Game.MainScreen();
		// A level is reached exactly at its need grade and not one below.
		Top.UpDatePlayerCurrentExp(99);
		Assert.Equal(new[] { 1, 5000 }, new[] { User().playerLevel, User().goldNumber });
		Top.UpDatePlayerCurrentExp(100);
		Assert.Equal("车队等级提升至2\n奖励金币：1000\n奖励钻石：5", Notice());
		Assert.Equal(new[] { "2", "6000" }, Labels(C + "Top/", "playerLevelLabel", "coinLabel"));
		UserHelper user = User();
		// Level 2 pays 1000 coins and 5 diamonds, so 5000 becomes 6000 and 50 becomes 55.
		Assert.Equal(new[] { 2, 100, 6000, 55 }, new[] { user.playerLevel, user.currentExp, user.goldNumber, user.diamondsNumber });
		// Each step adds experience and expects the level and coins that follow. Adding 4499
		// reaches level 9 with coins rising from 6000 to 10500 through the rewards. Adding 4500
		// more reaches level 10 at 15500.
		int[][] steps = { new[] { 4499, 9, 10500 }, new[] { 4500, 10, 15500 } };
		foreach (int[] step in steps) {
			Top.UpDatePlayerCurrentExp(step[0]);
			Assert.Equal(new[] { step[1], step[2] }, new[] { User().playerLevel, User().goldNumber });
		}
		// The top level of the table must still load the main screen and the profile.
		Reload();
		Assert.Equal("10", Label(C + "Top/playerLevelLabel"));
		Game.Click(C + "Top/PlayerButton");
		// LevelDigit0 holds the leading digit: level 10 shows 1 in LevelDigit0 and 0 in
		// LevelDigit1, while the level-5 profile test finds its single digit in LevelDigit0.
		Assert.Equal("car_tanchuang_dengji_jinshu1", Sprite(C + "PlayerLevel/LevelDigit0"));
		Assert.Equal("car_tanchuang_dengji_jinshu0", Sprite(C + "PlayerLevel/LevelDigit1"));
	}

	[Fact]
	public void TouchingTheCarHidesTheScreenToTurnTheCameraAndBackRestoresIt()
	{
		Game.MainScreen();
		// The orbit camera component must be enabled only while the car is being viewed.
		Behaviour orbit = GameObject.Find("CameraPivot/Main Camera").GetComponent<CarRotateCamera>();
		Game.Click(C + "ViewCar");
		Assert.False(On(C + "SelectCar"));
		Assert.True(orbit.enabled);
		Game.Click(C + "ViewCar/BackButton");
		// One second runs before the checks so the screen has time to come back; the back button
		// is then gone as well.
		Headless.Run(1f);
		Assert.True(On(C + "SelectCar"));
		Assert.False(orbit.enabled);
		Assert.False(On(C + "ViewCar/BackButton"));
	}

	[Fact]
	public void BrowsingTheCarouselShowsEachCarsNameGradeStarsLockAndPrice()
	{
		Game.MainScreen();
		// The carousel order is: car 0 (owned), then the 20000-coin car with grade C and one star,
		// then the 300-diamond car. The last car has no RightButton.
		Game.Click(C + "SelectCar/RightButton");
		Assert.Equal("宝马i8", Label(C + "SelectCar/carNameLabel"));
		Assert.Equal("car_xuanche_dengji_C", Sprite(C + "SelectCar/_carType"));
		Assert.True(On(C + "SelectCar/Stars/Star1") && !On(C + "SelectCar/Stars/Star2"));
		Assert.Equal("20000", Label(C + "SelectCar/lockCarSprite/Price"));
		Assert.Equal("car_xuanche_jinbi", Sprite(C + "SelectCar/BuyButton/PriceToken"));
		Assert.False(On(C + "SelectCar/RefitButton"));
		Headless.Run(0.5f);
		Game.Click(C + "SelectCar/RightButton");
		Assert.Equal("火神", Label(C + "SelectCar/carNameLabel"));
		Assert.Equal("300", Label(C + "SelectCar/BuyButton/Price"));
		Assert.Equal("car_xuanche_zuanshi", Sprite(C + "SelectCar/lockCarSprite/PriceToken"));
		Assert.False(On(C + "SelectCar/RightButton"));
		// Browsing alone leaves the chosen car at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("CarId"));
		Game.Click(C + "SelectCar/LeftButton");
		Headless.Run(0.5f);
		Game.Click(C + "SelectCar/LeftButton");
		Assert.Equal("风火轮", Label(C + "SelectCar/carNameLabel"));
		Assert.False(On(C + "SelectCar/lockCarSprite") || On(C + "SelectCar/LeftButton"));
		Assert.True(On(C + "SelectCar/RefitButton"));
	}

	[Fact]
	public void BuyingALockedCarWithCoinsUnlocksItAndItStaysTheChosenCar()
	{
		Game.MainScreen();
		// This is the x position of the car shown at start. A bought car must sit there after
		// browsing and again after a reload.
		float centre = Program.Find("Cars/CarRow/HOTWHEELS").transform.position.x;
		// Adding 20000 coins gives 25000, so paying the 20000 price leaves exactly 5000.
		Top.UpDateCoinLabel(20000);
		Game.Click(C + "SelectCar/RightButton");
		Assert.Equal(centre, Program.Find("Cars/CarRow/BMWi8").transform.position.x, 3);
		Game.Click(C + "SelectCar/BuyButton");
		Assert.Equal("是否花费20000金币购买这辆赛车？", Label("UI Root/GeneralButton(Clone)/descriptLabel"));
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		Assert.Equal("5000", Label(C + "Top/coinLabel"));
		Assert.Equal(new[] { 5000, 1 }, new[] { User().goldNumber, PlayerPrefs.GetInt("CarId") });
		Assert.False(Car(1).isLocked);
		Assert.True(On(C + "SelectCar/RefitButton") && !On(C + "SelectCar/lockCarSprite"));
		Reload();
		Assert.Equal("宝马i8", Label(C + "SelectCar/carNameLabel"));
		Assert.Equal(centre, Program.Find("Cars/CarRow/BMWi8").transform.position.x, 3);
	}

	[Fact]
	public void CarPricesAreTakenInTheCarsOwnCurrencyAndNotEnoughChangesNothing()
	{
		Game.MainScreen();
		Game.Click(C + "SelectCar/RightButton");
		Game.Click(C + "SelectCar/BuyButton");
		// With only 5000 coins, buying opens the shop instead of the confirm dialog.
		Assert.False(On("UI Root/GeneralButton(Clone)"));
		Assert.True(On(C + "Shop"));
		Game.Click(C + "Top/CarPortButton");
		Headless.Run(0.5f);
		Game.Click(C + "SelectCar/RightButton");
		Game.Click(C + "SelectCar/BuyButton");
		// The 300-diamond car with only 50 diamonds opens no dialog, and neither currency nor lock
		// state changes.
		Assert.False(On("UI Root/GeneralButton(Clone)"));
		Assert.True(Car(1).isLocked && Car(2).isLocked);
		Assert.Equal(new[] { 5000, 50 }, new[] { User().goldNumber, User().diamondsNumber });
		Game.Click(C + "Top/CarPortButton");
		// Adding 250 diamonds gives exactly 300, the price. After buying, 0 diamonds remain and
		// the coins stay untouched.
		Top.UpDateDiamonLabel(250);
		Game.Click(C + "SelectCar/BuyButton");
		Assert.Equal("是否花费300钻石购买这辆赛车？", Label("UI Root/GeneralButton(Clone)/descriptLabel"));
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		Assert.False(Car(2).isLocked);
		Assert.Equal(new[] { 5000, 0 }, new[] { User().goldNumber, User().diamondsNumber });
	}

	[Fact]
	public void StartGoesOnToModeSelection()
	{
		Game.MainScreen();
		Game.Click(C + "SelectCar/StartButton");
		Assert.False(On(C + "SelectCar"));
		Assert.Equal("选择模式", Label(C + "GameLevelSelect/ModeSelect/Title"));
	}

	[Fact]
	public void TheRefitPageShowsTheCarAndStrengtheningWithGoldRaisesItToTheLimit()
	{
		Game.MainScreen();
		Game.Click(C + "Top/CarPortButton");
		// These are car 0's starting stats at grade 0 with no stones; the first strengthening
		// costs 200.
		Assert.Equal(new[] { "150Km/h", "9s", "1.00", "36Km/h", "100[FF0000FF]+0[-]", "200" }, Labels(R, Stats));
		int before = Program.Server.Requests.Count;
		Game.Click(Strong);
		AwaitRequest(before, "mid=4");
		// The saved car reaches the game server with the player's other cars.
		lock (Program.Server.Requests)
			Assert.Contains(Program.Server.Requests.Skip(before), b => b.Contains("mid=4") && Uri.UnescapeDataString(b).Contains("\"id\":0,\"grade\":0,\"isLocked\":false,\"stoneNumber\":1,"));
		// The coins shown are 5000 - 200 = 4800; the price label then rises to 400.
		Assert.Equal("4800", Label(C + "Top/coinLabel"));
		Assert.Equal(new[] { "153Km/h", "9s", "1.02", "37Km/h", "110[FF0000FF]+0[-]", "400" }, Labels(R, Stats));
		Assert.True(On(R + "Stone0") && !On(R + "Stone1"));
		for (int i = 0; i < 4; i++)
			Game.Click(Strong);
		// Five stones cost 3000 in all, taking 5000 down to 2000. The price label then shows 3000,
		// which is the grade-up cost used by the grade-up tests.
		Assert.Equal(new[] { 2000, 5 }, new[] { User().goldNumber, Car(0).stoneNumber });
		Assert.Equal(new[] { "165Km/h", "8s", "1.10", "41Km/h", "150[FF0000FF]+0[-]", "3000" }, Labels(R, Stats));
		// At five stones the same button changes to its grade-up image.
		Assert.Equal("car_gaizhuang1_goujiashengji0", Sprite(Strong + "/strongOrAdvence"));
	}

	[Fact]
	public void GradeUpTakesGoldAndPartsAndStartsTheNextGradeWithNoStones()
	{
		Game.MainScreen();
		AddParts(300104, 2);
		AddParts(300105, 3);
		FullyStrengthened();
		Game.Click(C + "Top/CarPortButton");
		Game.Click(Strong);
		Assert.Equal(2000, User().goldNumber);
		// Grading up took 3000 coins, one part of 300104 and two of 300105: the part counts go
		// from 2 and 3 down to 1 and 1.
		Assert.Equal(new[] { 1, 1 }, new[] { Parts(300104), Parts(300105) });
		Assert.Equal(new[] { 1, 0 }, new[] { Car(0).grade, Car(0).stoneNumber });
		Assert.Equal(new[] { "165Km/h", "8s", "1.10", "40Km/h", "160[FF0000FF]+0[-]", "400" }, Labels(R, Stats));
		Assert.Equal("car_xuanche_dengji_jiahao2", Sprite(R + "CarTypeAdd0"));
		Assert.False(On(R + "Stone0"));
	}

	[Fact]
	public void GradeUpShortfallsTakeNothingAndExactlyEnoughIsEnough()
	{
		Game.MainScreen();
		FullyStrengthened();
		// Taking 2001 leaves 2999, one coin short of the 3000 grade-up cost.
		Top.UpDateCoinLabel(-2001);
		Game.Click(C + "Top/CarPortButton");
		Game.Click(Strong);
		Assert.Equal("金币不足", Notice());
		Top.UpDateCoinLabel(1);
		AddParts(300104, 1);
		AddParts(300105, 1);
		Game.Click(Strong);
		// Coins are now exactly 3000, but only one 300105 part is held against the two needed, so
		// nothing is taken.
		Assert.Equal("材料不足", Notice());
		Assert.Equal(new[] { 3000, 1, 1, 0 }, new[] { User().goldNumber, Parts(300104), Parts(300105), Car(0).grade });
		AddParts(300105, 1);
		Game.Click(Strong);
		// With the second 300105 part added, the grade-up spends exactly everything: 3000 coins
		// and every part.
		Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { User().goldNumber, Parts(300104), Parts(300105), Car(0).grade });
	}

	[Fact]
	public void ADiamondCarIsStrengthenedWithDiamondsUpToItsTopGrade()
	{
		Game.MainScreen();
		UserCarData car = Car(2);
		car.isLocked = false;
		car.saveUserCarDataMessage();
		// Car 2 is unlocked and chosen directly in storage, skipping the purchase.
		PlayerPrefs.SetInt("CarId", 2);
		Reload();
		Game.Click(C + "Top/CarPortButton");
		for (int i = 0; i < 4; i++)
			Game.Click(Strong);
		Assert.Equal("钻石不足", Notice());
		// Starting with 50 diamonds, three stones cost 45 and the fourth click fails with 5 left.
		Assert.Equal(new[] { 5000, 5, 3 }, new[] { User().goldNumber, User().diamondsNumber, Car(2).stoneNumber });
		Top.UpDateDiamonLabel(95);
		Game.Click(Strong);
		Game.Click(Strong);
		// Adding 95 gives 100, and two more stones use 55 of it, leaving 45. The price label reads
		// 0 because this car has no grade above 0.
		Assert.Equal(new[] { "210Km/h", "420[FF0000FF]+0[-]", "0" }, Labels(R, "speedLabel", "totalScore", "carStrongPrice"));
		Game.Click(Strong);
		Assert.Equal("已达到最高等级", Notice());
		Assert.Equal(new[] { 45, 5, 0 }, new[] { User().diamondsNumber, Car(2).stoneNumber, Car(2).grade });
	}

	[Fact]
	public void TheProfileShowsLevelExperienceAndBadgeAndRenamesTheTeamMaskingSensitiveWords()
	{
		Game.MainScreen();
		Top.UpDatePlayerCurrentExp(1000);
		Game.Click(C + "Top/PlayerButton");
		// From level 1, 1000 experience reaches level 5, shown as a single digit in LevelDigit0.
		Assert.Equal("1000/1500", Label(C + "PlayerLevel/expLabel"));
		Assert.Equal("car_tanchuang_dengji_jinshu5", Sprite(C + "PlayerLevel/LevelDigit0"));
		Assert.Equal("car_xuanche_tanchuang_dengji_zhongji", Sprite(C + "PlayerLevel/carTeamLevelSprite"));
		Game.Click(C + "PlayerLevel/RenameButton");
		Game.Click(C + "CarTeam/NameInput");
		// Typing goes to the input clicked just before. The two characters of 官方 are each replaced
		// by one asterisk.
		Program.Command("type 官方闪电");
		Assert.Equal("**闪电", Label(C + "CarTeam/NameInput/Label"));
		Game.Click(C + "CarTeam/EnsureButton");
		Assert.False(On(C + "CarTeam"));
		Assert.Equal("**闪电", Label(C + "Top/playerName"));
		Assert.Equal("**闪电", Label(C + "PlayerLevel/carTeamNameLabel"));
		Assert.Equal("**闪电", User().carTeamName);
	}

	[Fact]
	public void SettingsAboutAgreementWlanAndMoreGamesOpenAndClose()
	{
		Game.MainScreen();
		Game.Click(C + "Top/SettingButton");
		Game.Click(C + "Setting/AboutButton");
		Assert.Contains("游戏名称：3D终极狂飙5", Label(C + "About/aboutLabel"));
		Assert.EndsWith("版本号：1.0", Label(C + "About/aboutLabel"));
		Assert.False(On(C + "About/preferLabel"));
		// Each panel opens from its own Setting button and closes by its close button, except
		// Quit, which closes by CancelButton.
		foreach (string panel in new[] { "About", "UserAgreement", "Wlan", "ActiveCode", "Quit" }) {
			Game.Click(C + "Setting/" + panel + "Button");
			Assert.True(On(C + panel));
			Game.Click(C + panel + (panel == "Quit" ? "/CancelButton" : "/CloseButton"));
			Assert.False(On(C + panel));
		}
		// Standard error is swapped for a StringWriter only around the click, to catch the device
		// log line the more-games button writes.
		TextWriter stderr = Console.Error, log = new StringWriter();
		Console.SetError(log);
		Game.Click(C + "Setting/MoreGamesButton");
		Console.SetError(stderr);
		Assert.Contains("[device] showMore", log.ToString());
		Game.Click(C + "Setting/CloseButton");
		Assert.False(On(C + "Setting"));
		// A panel closed by its close button opens again and stays open.
		Game.Click(C + "Top/SettingButton");
		// One frame runs so that a panel closing itself on its next update would be caught.
		Headless.Frame();
		Assert.True(On(C + "Setting"), "the settings panel closed itself when opened again");
	}

	[Fact]
	public void TheActivationCodeIsPostedToTheGameServer()
	{
		Game.MainScreen();
		Game.Click(C + "Top/SettingButton");
		Game.Click(C + "Setting/ActiveCodeButton");
		int before = Program.Server.Requests.Count;
		// This first exchange click comes before any code is typed. The Assert.Single below shows
		// that it sent no request.
		Game.Click(C + "ActiveCode/ExchangeButton");
		Game.Click(C + "ActiveCode/exchangeCodeInput");
		Program.Command("type KART2024");
		Game.Click(C + "ActiveCode/ExchangeButton");
		AwaitRequest(before, "code=");
		lock (Program.Server.Requests)
			Assert.Contains("code=KART2024", Assert.Single(Program.Server.Requests.Skip(before), b => b.Contains("code=")));
		// The waiting overlay stays until the back key closes it; that key press does not ask to quit.
		Assert.True(On(C + "WlanLoading(Clone)"));
		Program.Command("key Escape");
		Assert.False(On(C + "WlanLoading(Clone)") || On(C + "Quit"));
	}

	[Fact]
	public void TheBackKeyOpensTheQuitDialogAndQuittingEndsTheProgram()
	{
		Game.MainScreen();
		Program.Command("key Escape");
		Assert.Equal("确定要退出游戏吗？", Label(C + "Quit/Title"));
		Game.Click(C + "Quit/EnsureButton");
		// Quitting is checked through Headless.QuitRequested, so the test process keeps running.
		Assert.True(Headless.QuitRequested);
	}
}
