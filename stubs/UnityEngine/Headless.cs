// Stand-in only (not a Unity API): the host-facing controls of the engine stand-in. The host program and the
// tests set the paths, the scene and prefab tables, run frames and drive input through this class.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Headless
	{
		public static string PersistentDataPath = "", StreamingAssetsPath = "", ResourcesPath = "", DataPath = "";
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static float FrameTime = 1f / 30f;
		public static Vector3 Acceleration;
		public static bool QuitRequested;
		public static bool BillingAnswersPaid;

		// AddComponent<T> plus the placeholder rule: each serialized field of a UnityEngine.Object type that is
		// still null gets a blank placeholder (a child named after the field, or a blank asset). Awake runs after.
		public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }
		public static Component Add(GameObject go, Type t)
		{
			Component c = null;
			Engine.Defer(() =>
			{
				c = go.AddComponent(t);
				if (c != null) FillPlaceholders(c);
			});
			return c;
		}

		static void FillPlaceholders(Component c)
		{
			Assembly game = c.GetType().Assembly;
			for (Type t = c.GetType(); t != null && t.Assembly == game && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Type ft = f.FieldType;
					if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) as Object != null) continue;
					Object value;
					if (ft == typeof(GameObject)) value = Child(c.gameObject, f.Name);
					else if (ft == typeof(Transform)) value = Child(c.gameObject, f.Name).transform;
					else if (typeof(Component).IsAssignableFrom(ft))
					{
						GameObject child = Child(c.gameObject, f.Name);
						value = child.GetComponent(ft) ?? child.AddComponent(ft);
					}
					else
					{
						value = (Object)Activator.CreateInstance(ft, true);
						value.name = f.Name;
					}
					f.SetValue(c, value);
				}
		}

		// Finds or creates the named child; "a/b" finds or creates each level.
		public static GameObject Child(GameObject parent, string path)
		{
			Transform t = parent.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null)
				{
					GameObject go = new GameObject(part);
					if (parent.isTemplate != go.isTemplate) { go.isTemplate = parent.isTemplate; Engine.sceneObjects.Remove(go); }
					go.transform.SetParent(t, false);
					next = go.transform;
				}
				t = next;
			}
			return t.gameObject;
		}

		// One frame: pending Starts, the fixed steps due, Update, Invoke, coroutines, LateUpdate, end-of-frame
		// coroutines, destroys and the scene switch. Time advances by FrameTime * timeScale.
		public static void Frame() { Engine.Frame(); }

		// Frames until that much unscaled time has passed.
		public static void Run(float seconds)
		{
			double end = Time.m_unscaledTime + seconds - 1e-6;
			while (Time.m_unscaledTime < end) Frame();
		}

		// Destroys every object (DontDestroyOnLoad ones too) without callbacks; clears the prefab and
		// PlayerPrefs caches; resets Time, Input, QuitRequested and BillingAnswersPaid. Keeps the tables and paths.
		public static void Reset()
		{
			Engine.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Input.Reset();
			Acceleration = Vector3.zero;
			QuitRequested = false;
			BillingAnswersPaid = false;
		}

		// GetKeyDown/GetKey true in the next frame, GetKeyUp the frame after.
		public static void PressKey(KeyCode k) { Input.Press(k); }

		// Every live scene object, in creation order.
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in Engine.sceneObjects.ToArray())
				if (!go.destroyed) yield return go;
		}

		public static string PathOf(GameObject go)
		{
			StringBuilder sb = new StringBuilder(go.name);
			for (Transform t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.name + "/");
			return sb.ToString();
		}
	}
}
