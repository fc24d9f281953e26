// Test helper: a fresh engine with the host's paths and tables and its own data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly string Root = Program.FindRoot();

	/// <summary>Resets the engine and points it at a new empty data folder; returns that folder.</summary>
	public static string Fresh()
	{
		Headless.Reset();
		string data = Path.Combine(Path.GetTempPath(), "kart-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Headless.PersistentDataPath = data;
		Headless.StreamingAssetsPath = Path.Combine(Root, "Assets/StreamingAssets");
		Headless.ResourcesPath = Path.Combine(Root, "Assets/Resources");
		Headless.DataPath = Path.Combine(Root, "Assets");
		Scenes.Register();
		return data;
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
