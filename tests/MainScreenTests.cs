using UnityEngine;
using Xunit;

public class MainScreenTests
{
	[Fact]
	public void TheMainScreenShowsThePlayersTopBar()
	{
		Game.MainScreen();
		Assert.Equal("MainScreen", Application.loadedLevelName);
		Assert.Contains("UI Root/Container/Top/coinLabel = \"5000\"", Program.Show());
		Assert.Contains("UI Root/Container/Top/playerName = \"新手车队\"", Program.Show());
	}
}
