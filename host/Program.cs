// The start: stands in for the Unity player. It sets the paths, holds the scene and prefab tables
// (Scenes.cs), loads the boot scene, runs frames and turns a person's commands into what the
// player's touches, keys, tilts and typing would do through the scene's wiring.
using System;
using System.IO;
using System.Linq;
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

	/// <summary>One command: click, press, release, type, tilt, wait, key, show or quit.</summary>
	public static void Command(string line)
	{
		if (line.Length == 0)
			return;
		string[] parts = line.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : null;
		switch (parts[0]) {
		case "click":
			Touched(arg).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Headless.Frame();
			break;
		case "press":
		case "release":
			Touched(arg).SendMessage("OnPress", parts[0] == "press", SendMessageOptions.DontRequireReceiver);
			Headless.Frame();
			break;
		case "type":
			UIInput input = touched == null || !touched.activeInHierarchy ? null : touched.GetComponent<UIInput>();
			if (input == null)
				throw new ArgumentException("no text field touched");
			input.value = arg ?? "";
			Headless.Frame();
			break;
		case "tilt":
			float[] xyz = arg.Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Headless.Acceleration = new Vector3(xyz[0], xyz[1], xyz[2]);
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

	/// <summary>The object last touched: typing goes into it.</summary>
	static GameObject touched;

	/// <summary>The active object that a touch on that path reaches; a disabled collider takes none.</summary>
	static GameObject Touched(string path)
	{
		GameObject go = Find(path);
		if (go == null)
			throw new ArgumentException("no active object " + path);
		if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled)
			throw new ArgumentException(path + " is disabled");
		return touched = go;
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

	/// <summary>The text stand-in for the screen: each active label's text and sprite's name, by path.</summary>
	public static string[] Show()
	{
		return Headless.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o =>
			o.GetComponents<UILabel>().Where(l => l.enabled).Select(l => Headless.PathOf(o) + " = \"" + l.text + "\"")
			.Concat(o.GetComponents<UISprite>().Where(s => s.enabled).Select(s => Headless.PathOf(o) + " [" + s.spriteName + "]"))).ToArray();
	}
}
