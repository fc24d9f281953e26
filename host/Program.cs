// The start: stands in for the Unity player. It sets the paths, holds the scene and prefab tables
// (Scenes.cs), loads the boot scene, runs frames and turns a person's commands into what the
// player's touches and inspector-wired events would do.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>The game server's stand-in, on this machine.</summary>
	public static GameServer Server;

	public static int Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "--make-data") {
			MakeData.Build(args[1], args[2]);
			return 0;
		}
		string data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("KART_DATA");
		if (string.IsNullOrEmpty(data)) {
			Console.Error.WriteLine("usage: host.exe <data folder>   (or set KART_DATA)");
			return 2;
		}
		Start(FindRoot(), data);
		string line;
		while (!Headless.QuitRequested && (line = Console.ReadLine()) != null) {
			try {
				Command(line.Trim());
			} catch (Exception e) {
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}

	/// <summary>The project root: the folder that holds Assets/, found upwards from the program.</summary>
	public static string FindRoot()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (dir != null && !Directory.Exists(Path.Combine(dir, "Assets"))) {
			string up = Path.GetDirectoryName(dir.TrimEnd('/'));
			dir = string.IsNullOrEmpty(up) ? null : up;
		}
		return dir ?? Directory.GetCurrentDirectory();
	}

	/// <summary>Sets the paths and tables, loads the boot scene and runs its first frame.</summary>
	public static void Start(string root, string dataFolder)
	{
		Directory.CreateDirectory(dataFolder);
		Headless.PersistentDataPath = Path.GetFullPath(dataFolder);
		Headless.StreamingAssetsPath = Path.Combine(root, "Assets/StreamingAssets");
		Headless.ResourcesPath = Path.Combine(root, "Assets/Resources");
		Headless.DataPath = Path.Combine(root, "Assets");
		Scenes.Register();
		if (Server == null)
			Server = new GameServer();
		ToolsUtil.SERVER_URL = Server.Url;
		Application.LoadLevel(Scenes.Boot);
		Headless.Frame();
	}

	/// <summary>One command: click, call, wait, key, show or quit.</summary>
	public static void Command(string line)
	{
		if (line.Length == 0)
			return;
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : null;
		switch (parts[0]) {
		case "click":
			GameObject go = Find(arg);
			if (go == null)
				throw new ArgumentException("no active object " + arg);
			if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled)
				throw new ArgumentException(arg + " is disabled");
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Headless.Frame();
			break;
		case "call":
			string[] call = arg.Split(new[] { ' ' }, 2);
			Call(call[0], call.Length > 1 ? call[1] : null);
			Headless.Frame();
			break;
		case "wait":
			Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "key":
			Headless.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			Headless.Frame();
			Headless.Frame();
			break;
		case "show":
			foreach (string shown in Show())
				Console.WriteLine(shown);
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			throw new ArgumentException("unknown command " + parts[0]);
		}
	}

	/// <summary>An active object by path; "path#n" is the n-th of several objects with the same path.</summary>
	public static GameObject Find(string path)
	{
		int hash = path.LastIndexOf('#');
		if (hash < 0)
			return GameObject.Find(path);
		string name = path.Substring(0, hash);
		return Headless.AllObjects().Where(o => o.activeInHierarchy && Headless.PathOf(o) == name)
			.Skip(int.Parse(path.Substring(hash + 1)) - 1).FirstOrDefault();
	}

	/// <summary>Lets the game run that long, frame by frame, in step with the clock as on the phone.</summary>
	public static void Wait(float seconds)
	{
		DateTime start = DateTime.Now;
		for (int frame = 1; DateTime.Now < start.AddSeconds(seconds) && !Headless.QuitRequested; frame++) {
			Headless.Frame();
			TimeSpan left = start.AddSeconds(frame * Headless.FrameTime) - DateTime.Now;
			if (left > TimeSpan.Zero)
				System.Threading.Thread.Sleep(left);
		}
	}

	/// <summary>What an inspector-wired event does: invokes Script.Method on the active instance.</summary>
	public static object Call(string target, string arg)
	{
		int dot = target.LastIndexOf('.');
		Type type = typeof(Language).Assembly.GetType(target.Substring(0, dot), true);
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1));
		object instance = null;
		if (!method.IsStatic) {
			instance = UnityEngine.Object.FindObjectOfType(type);
			if (instance == null)
				throw new ArgumentException("no active " + type.Name);
		}
		object[] values = arg == null ? new object[0]
			: new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
		return method.Invoke(instance, values);
	}

	/// <summary>The text stand-in for the screen: each active label's text and sprite's name, by path.</summary>
	public static string[] Show()
	{
		return Headless.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o =>
			o.GetComponents<UILabel>().Where(l => l.enabled).Select(l => Headless.PathOf(o) + " = \"" + l.text + "\"")
			.Concat(o.GetComponents<UISprite>().Where(s => s.enabled).Select(s => Headless.PathOf(o) + " [" + s.spriteName + "]"))).ToArray();
	}
}
