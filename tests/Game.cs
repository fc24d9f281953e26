// Test helper: a fresh engine with the host's paths and tables and its own data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly string Root = Program.FindRoot();

	/// <summary>Resets the engine and the game's session state (as a new process would) and points it at a new
	/// empty data folder; returns that folder.</summary>
	public static string Fresh()
	{
		Headless.Reset();
		RacingUI.instance = new RacingUI();
		foreach (string tip in new[] { "isFirstEatNItro", "isFirstDriftNitro", "isFirstAccBord" })
			typeof(NewPlayerGuideFunc).GetField(tip, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
		typeof(MainScreenMissionManager).GetField("playMinutesCounted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
		string data = Path.Combine(Path.GetTempPath(), "kart-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Headless.PersistentDataPath = data;
		Headless.StreamingAssetsPath = Path.Combine(Root, "Assets/StreamingAssets");
		Headless.ResourcesPath = Path.Combine(Root, "Assets/Resources");
		Headless.DataPath = Path.Combine(Root, "Assets");
		Scenes.Register();
		return data;
	}

	static string launched;

	/// <summary>A player's data folder after a first launch (made once by a real launch, then copied),
	/// started and on the main screen, with the new-player guide already behind it when guided.</summary>
	public static string MainScreen(bool guided = true)
	{
		if (launched == null) {
			launched = Fresh();
			Launch(launched);
		}
		string data = Fresh();
		foreach (string file in Directory.GetFiles(launched))
			File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
		Headless.Reset();
		ToolsUtil.isLoadingOver = false;
		NewPlayerGuideFunc.isNewPlayerGuide = true;
		if (guided)
			PlayerPrefs.SetInt("Guide", 1);
		Program.Start(Root, data);
		Application.LoadLevel("MainScreen");
		Headless.Frame();
		Headless.Frame();
		return data;
	}

	/// <summary>Clicks an object as a player's touch would (the host's click command).</summary>
	public static void Click(string path)
	{
		Program.Command("click " + path);
	}

	/// <summary>Starts the program on that data folder, as a new process would, and runs it until
	/// the main screen is up (the boot scene waits three seconds of clock time).</summary>
	public static void Launch(string data)
	{
		Headless.Reset();
		ToolsUtil.isLoadingOver = false;
		Program.Start(Root, data);
		DateTime end = DateTime.Now.AddSeconds(20);
		while (Application.loadedLevelName != "MainScreen" && DateTime.Now < end)
			Program.Wait(0.5f);
	}
}
