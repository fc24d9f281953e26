/*
 * Main-screen checks played through clicks and clock time. They cover buying, opening and flipping
 * a wharf crate, counting play minutes for a mission, and the back key once the guide has ended.
 */
using System;
using UnityEngine;
using Xunit;

// Issue 9: the wharf crates, play time in missions and the back key after the new player's guide,
// played through the host's MainScreen scene.
public class MainScreenLeftoverTests
{
	const string Ui = "UI Root/Container/", Wharf = Ui + "Wharf/";

	static UserHelper User() { UserHelper u = new UserHelper(); u.initUserMessage(); return u; }

	[Fact]
	public void AWharfCrateIsPreviewedBoughtOpenedAndFlippedAndBuyingAgainNeedsTheCoins()
	{
		Game.MainScreen();
		UserHelper user = User();
		user.goldNumber = 3000;
		user.saveUserMessage(false);
		// The scene is reloaded after the save, so the screen starts from 3000 coins.
		Application.LoadLevel("MainScreen");
		Headless.Frame();
		Headless.Frame();
		// The free-open timer is measured from beginLoadingTime, so setting it to now keeps the
		// free open unavailable.
		ToolsUtil.beginLoadingTime = DateTime.Now;
		Game.Click(Ui + "SelectCar/WharfButton");
		Game.Click(Wharf + "List/NormalButton");
		string[] shown = Program.Show();
		Assert.Contains(Wharf + "Preview/Price0 = \"2000\"", shown);
		Assert.Contains(Wharf + "Preview/Price1 = \"18000\"", shown);
		Assert.Equal(8, GameObject.Find(Wharf + "Preview/Strip/Grid").transform.childCount);
		Assert.DoesNotContain(Wharf + "Preview/timeLabel = \"免费购买\"", shown);

		Game.Click(Wharf + "Preview/BuyOneButton");
		// One crate costs 2000 coins, taking 3000 down to 1000.
		Assert.Equal(1000, User().goldNumber);
		Game.Click(Wharf + "Opening/OpenButton");
		Headless.Run(1.1f);
		int owned = PartData.getAllUserPartDataList().Count + ComponentData.getAllUserComponentDataList().Count;
		// Buy-again appears only once a locked card has been flipped, and that flip adds exactly
		// one part or component.
		Assert.Null(Program.Find(Wharf + "Cards/Buttons/BuyAgainButton"));
		Game.Click(Wharf + "Cards/WharfLockCard");
		Assert.Equal(owned + 1, PartData.getAllUserPartDataList().Count + ComponentData.getAllUserComponentDataList().Count);
		Game.Click(Wharf + "Cards/Buttons/BuyAgainButton");
		// 1000 coins fall short of the 2000 price, so the purchase is refused and nothing is
		// charged.
		Assert.Contains("GeneralNoticeFrame(Clone)/noticeLabel = \"金币不足\"", Program.Show());
		Assert.Equal(1000, User().goldNumber);

		// The free open comes back after the crate's free time, whole hours included.
		Game.Click("GeneralNoticeFrame(Clone)/EnsureButton");
		Game.Click(Wharf + "Cards/Buttons/PreviewButton");
		// Moving the start back 62 minutes puts the crate past its free time on the next frame.
		ToolsUtil.beginLoadingTime = DateTime.Now.AddMinutes(-62);
		Headless.Frame();
		Assert.Contains(Wharf + "Preview/timeLabel = \"免费购买\"", Program.Show());
	}

	[Fact]
	public void PlayTimeCountsEachMinuteOfPlayOnceWhateverTheOpeningsOfTheMissionPanel()
	{
		Game.MainScreen();
		Headless.Run(61f);
		for (int i = 0; i < 3; i++) {
			Game.Click(Ui + "Top/MissionButton");
			Game.Click(Ui + "Mission/CloseButton");
		}
		Headless.Run(60f);
		Game.Click(Ui + "Top/MissionButton");
		Game.Click(Ui + "Mission/ActiveToggle");
		// About 121 seconds of play count two minutes, however many times the panel was opened in
		// between.
		Assert.Contains(Ui + "Mission/Grid/MissionPrefab(Clone)/missionLengthLabel = \"2/10\"", Program.Show());
	}

	[Fact]
	public void TheBackKeyWorksOnceTheNewPlayersGuideIsOver()
	{
		// With guided false the Guide preference is left unset, so the guide shows and takes two
		// clicks to finish.
		Game.MainScreen(false);
		Game.Click(Ui + "NewPlayerGuide(Clone)/GuideButton");
		Game.Click(Ui + "NewPlayerGuide(Clone)/GuideButton");
		Assert.Null(Program.Find(Ui + "NewPlayerGuide(Clone)"));
		Program.Command("key Escape");
		Assert.Contains(Ui + "Quit/Title = \"确定要退出游戏吗？\"", Program.Show());
	}
}
