// The scene table and the prefab table: what the engine's scene and prefab files would hold.
// For each scene that the code loads, and each Resources path that it instantiates, the named
// objects, the scripts they carry, the few values set on them and the references between them.
// Scripts are named as the scene files name them; one that is not in the build yet is skipped.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public const string Boot = "Boot";

	public static void Register()
	{
		Headless.Scenes[Boot] = BootScene;
		RegisterMainScreen();
		RegisterGameIn();
		Headless.Prefabs["Loading/LoadingUIRoot"] = () => Prefab("LoadingUIRoot", "Loading");
	}

	/// <summary>The first scene: the database copy and merge, then the main screen.</summary>
	static void BootScene()
	{
		Script(new GameObject("dataBaseConnectionControl"), "DataBaseConnectionControl");
		Script(new GameObject("ExcelHelper"), "ExcelHelper");
	}

	/// <summary>A prefab template: one root object carrying the named scripts.</summary>
	static GameObject Prefab(string name, params string[] scripts)
	{
		GameObject go = new GameObject(name);
		foreach (string script in scripts)
			Script(go, script);
		return go;
	}

	/// <summary>Adds the game's script of that name (with the placeholder rule), or null while it is not in the build.</summary>
	public static Component Script(GameObject go, string script)
	{
		Type type = typeof(Language).Assembly.GetType(script);
		if (type == null) {
			Debug.LogWarning("scene: script " + script + " is not in the build yet");
			return null;
		}
		return Headless.Add(go, type);
	}

	/// <summary>A value that the scene file sets on a script.</summary>
	public static void Set(Component script, string field, object value)
	{
		if (script != null)
			script.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).SetValue(script, value);
	}
}
