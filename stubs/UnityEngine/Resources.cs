// Stand-in for Unity's Resources and TextAsset: text assets are files under Headless.ResourcesPath, prefabs
// come from Headless.Prefabs (built once per path as templates that stay outside the scene), other assets are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { using (StreamReader r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Reset() { cache.Clear(); }

		// Any type: the prefab, else the text file, else nothing.
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (cache.TryGetValue(key, out found) && Object.Alive(found)) return found;
			found = null;
			Type t = systemTypeInstance;
			if (t.IsAssignableFrom(typeof(GameObject))) found = Prefab(path);
			if (found == null && t.IsAssignableFrom(typeof(TextAsset))) found = Text(path);
			// Any other concrete type that is not a component gives a new blank instance named
			// after the last path segment. Unity instead returns null for a path with no asset.
			if (found == null && t != typeof(Object) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject) && t != typeof(TextAsset) && !t.IsAbstract)
			{
				found = (Object)Activator.CreateInstance(t, true);
				found.name = path.Substring(path.LastIndexOf('/') + 1);
			}
			if (found != null) cache[key] = found;
			return found;
		}

		static GameObject Prefab(string path)
		{
			Func<GameObject> build;
			if (Headless.Prefabs == null || !Headless.Prefabs.TryGetValue(path, out build)) return null;
			string key = typeof(GameObject).FullName + ":" + path;
			Object done;
			if (cache.TryGetValue(key, out done) && Object.Alive(done)) return (GameObject)done;
			GameObject go;
			Engine.buildingTemplate++;
			try { go = build(); }
			finally { Engine.buildingTemplate--; }
			if (go != null) cache[key] = go;
			return go;
		}

		static TextAsset Text(string path)
		{
			string full = Path.Combine(Headless.ResourcesPath ?? "", path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string file = null;
			if (File.Exists(full)) file = full;
			else
				foreach (string f in Directory.GetFiles(dir, name + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) { file = f; break; }
			if (file == null) return null;
			TextAsset a = new TextAsset(File.ReadAllBytes(file));
			a.name = name;
			return a;
		}

		/// <summary>
		/// This finishes at once and frees nothing, unlike Unity, which unloads unused assets over
		/// later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}
}
