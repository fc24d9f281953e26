using UnityEngine;
using Xunit;

public class RaceTests
{
	const string Ui = "UI Root/Container/";
	const string Hud = "GameInUI Root/Container/GameInMainUI/";

	internal static void Steer(float wait, float hold)
	{
		Headless.Run(wait);
		Program.Command("press " + Hud + "LeftButton");
		Headless.Run(hold);
		Program.Command("release " + Hud + "LeftButton");
	}

	[Fact]
	public void TheFirstCareerRaceIsWonAndItsRewardsAreSaved()
	{
		Game.MainScreen(false);
		Game.Click(Ui + "SelectCar/StartButton");
		Game.Click(Ui + "GameLevelSelect/ModeSelect/CareerButton");
		Game.Click(Ui + "GameLevelSelect/Career/CareerList/Panel/Grid/Chapter1/Level1");
		Game.Click(Ui + "GameLevelSelect/LevelEnsure/SureButton");
		Headless.Run(16f);
		Assert.Equal(ToolsUtil.MAPLIANYOUCHANG, Application.loadedLevelName);
		Game.Click("GameInUI Root/Container/NewPlayerGuide(Clone)/GuideButton");
		Game.Click("GameInUI Root/Container/NewPlayerGuide(Clone)/GuideButton");
		Steer(8.99f, 4.79f);
		Steer(13.59f, 2.69f);
		Steer(0.93f, 1.33f);
		Headless.Run(12f);
		Assert.Contains(Hud + "GameOver/WinTop/addExp = \"40\"", Program.Show());
		Assert.Contains(Hud + "RankPanel/rankPlayerSprite [car_youxinei_zi_1]", Program.Show());

		Game.Click(Hud + "GameOver/WinTop/ContinueButton");
		Game.Click(Hud + "GameOver/SelectCard/CardGrid/SelectRewardSlot(Clone)#1");
		Game.Click(Hud + "GameOver/SelectCard/ContinueButton");
		Headless.Run(2f);
		Assert.Equal("MainScreen", Application.loadedLevelName);
		UserHelper user = new UserHelper();
		user.initUserMessage();
		Assert.True(user.goldNumber >= 5403);
		Assert.Equal(40, user.currentExp);
		Assert.Equal(2, PlayerPrefs.GetInt("Guide"));
	}

	[Fact]
	public void PauseStopsTheRaceItsSettingsSwitchTheControlAndContinueOrBackLeaveIt()
	{
		Game.MainScreen();
		Game.Click(Ui + "SelectCar/StartButton");
		Game.Click(Ui + "GameLevelSelect/ModeSelect/CareerButton");
		Game.Click(Ui + "GameLevelSelect/Career/CareerList/Panel/Grid/Chapter1/Level1");
		Game.Click(Ui + "GameLevelSelect/LevelEnsure/SureButton");
		Headless.Run(16f);
		Game.Click(Hud + "PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Game.Click(Hud + "Pause/ControlToggle");
		Game.Click(Hud + "Pause/MusicToggle");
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
