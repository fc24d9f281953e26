// Stand-in for Unity's player loop: object registry, Awake/OnEnable/Start/Update/FixedUpdate/LateUpdate/OnDisable/OnDestroy,
// coroutines, Invoke, deferred Destroy, scene switching and Time. Headless.Frame drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double m_time, m_unscaledTime, m_fixedTime, m_levelLoadTime;
		internal static float m_deltaTime, m_unscaledDeltaTime;
		internal static int m_frameCount;
		static float m_timeScale = 1f;

		public static float time { get { return (float)(Engine.inFixed ? m_fixedTime : m_time); } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : m_deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale
		{
			get { return m_timeScale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); m_timeScale = value; }
		}
		public static float unscaledTime { get { return (float)m_unscaledTime; } }
		public static float unscaledDeltaTime { get { return m_unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)m_unscaledTime; } }
		public static float timeSinceLevelLoad { get { return (float)(m_time - m_levelLoadTime); } }
		public static int frameCount { get { return m_frameCount; } }

		internal static void Reset()
		{
			m_time = m_unscaledTime = m_fixedTime = m_levelLoadTime = 0;
			m_deltaTime = m_unscaledDeltaTime = 0f;
			m_frameCount = 0;
			m_timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, running;
		internal int kind; // 0 next frame, 1 seconds, 2 end of frame, 3 fixed step, 4 wait for an object
		internal object waitFor;
		internal double until;
		internal int frame;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		public int priority;
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> timedDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Action> nextFrame = new List<Action>();
		internal static int buildingTemplate, deferDepth, fixedSteps;
		internal static bool inFrame, inFixed;
		internal static string pendingScene;
		internal static AsyncOperation pendingAsync;
		internal static string loadedLevelName = "";

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public double time; public float rate; }

		// ---- registry ----
		internal static void Register(GameObject go) { if (!go.isTemplate) sceneObjects.Add(go); }

		internal static IEnumerable<GameObject> ActiveSceneObjects()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy) yield return go;
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> l = new List<GameObject>();
			AddSubtree(go, l, false);
			return l;
		}
		// go and the descendants reached through active children only
		internal static List<GameObject> ActiveSubtree(GameObject go)
		{
			List<GameObject> l = new List<GameObject>();
			AddSubtree(go, l, true);
			return l;
		}
		static void AddSubtree(GameObject go, List<GameObject> l, bool activeOnly)
		{
			l.Add(go);
			foreach (Transform c in go.transform.children.ToArray())
				if (!activeOnly || c.gameObject.m_active) AddSubtree(c.gameObject, l, activeOnly);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.isTemplate)
			{
				behaviours.Add(mb);
				if (go.activeInHierarchy) Enable(mb);
			}
			return c;
		}

		// ---- lifecycle ----
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// The script method of that name with that many parameters (0 or 1), declared on the script's class or its bases.
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				found = new MethodInfo[2];
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						int n = m.GetParameters().Length;
						if (m.Name == name && n < 2 && found[n] == null && !m.IsGenericMethodDefinition) found[n] = m;
					}
				byName[name] = found;
			}
			return found[paramCount];
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			return m == null ? null : Invoke(mb, m, null);
		}

		// Calls a script's method by name with an optional argument (for SendMessage and StartCoroutine(string)).
		internal static object CallByName(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m0 = FindMethod(mb.GetType(), name, 0), m1 = FindMethod(mb.GetType(), name, 1);
			if (m1 != null && (value != null || m0 == null))
			{
				Type pt = m1.GetParameters()[0].ParameterType;
				if (value != null && !pt.IsInstanceOfType(value))
				{
					try { value = Convert.ChangeType(value, pt); }
					catch (Exception) { Debug.LogError(name + ": the argument " + value + " does not fit " + pt); return null; }
				}
				if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
				return Invoke(mb, m1, new[] { value });
			}
			if (m0 != null) return Invoke(mb, m0, null);
			return null;
		}

		// SendMessage to one object: every script with that method (enabled or not) receives it.
		internal static bool Deliver(GameObject go, string name, object value)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (FindMethod(mb.GetType(), name, 0) == null && FindMethod(mb.GetType(), name, 1) == null) continue;
				any = true;
				IEnumerator e = CallByName(mb, name, value) as IEnumerator;
				if (e != null) StartCoroutine(mb, e, name);
			}
			return any;
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.gameObject.isTemplate) return;
			if (!mb.awoken)
			{
				if (deferDepth > 0) return;
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
			}
			if (mb.m_enabled && !mb.live && mb.gameObject.activeInHierarchy)
			{
				mb.live = true;
				Call(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			Call(mb, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || b.gameObject == null || b.gameObject.isTemplate) return;
			if (b.m_enabled) { if (b.gameObject.activeInHierarchy) Enable(mb); }
			else Disable(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			bool was = go.activeInHierarchy;
			go.m_active = value;
			HierarchyActiveChanged(go, was);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || go.isTemplate || go.destroyed) return;
			foreach (GameObject g in ActiveSubtree(go))
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (now) { if (go.activeInHierarchy) Enable(mb); }
					else
					{
						Disable(mb);
						StopCoroutines(mb, x => true);
					}
				}
		}

		// Awake/OnEnable for every script whose Awake was held back while a scene or a clone was being built.
		internal static void Defer(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth > 0) return;
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.awoken) Enable(mb);
				}
			}
		}

		static void Tick(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.destroyed && mb.started) Call(mb, name);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (!mb.live || mb.started || mb.destroyed) continue;
					any = true;
					mb.started = true;
					IEnumerator e = Call(mb, "Start") as IEnumerator;
					if (e != null) StartCoroutine(mb, e, "Start");
				}
				if (!any) return;
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) timedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.m_time + t));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy && !go.isTemplate)
					foreach (GameObject g in ActiveSubtree(go))
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour) Disable((MonoBehaviour)c);
				List<GameObject> all = Subtree(go);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
					}
				if (go.transform.m_parent != null) go.transform.m_parent.children.Remove(go.transform);
				go.transform.m_parent = null;
				foreach (GameObject g in all) Forget(g);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Destroying the Transform component is not permitted."); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					Disable(mb);
					if (mb.awoken) Call(mb, "OnDestroy");
					behaviours.Remove(mb);
					StopCoroutines(mb, x => true);
					invokes.RemoveAll(i => i.owner == mb);
				}
				comp.gameObject.components.Remove(comp);
				comp.destroyed = true;
				Physics.Forget(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(GameObject g)
		{
			g.destroyed = true;
			sceneObjects.Remove(g);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					behaviours.Remove(mb);
					StopCoroutines(mb, x => true);
					invokes.RemoveAll(i => i.owner == mb);
				}
				Physics.Forget(c);
			}
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> kv in timedDestroy.ToArray())
				if (kv.Value <= Time.m_time)
				{
					timedDestroy.Remove(kv);
					if (!pendingDestroy.Contains(kv.Key)) pendingDestroy.Add(kv.Key);
				}
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (!o.destroyed) DestroyNow(o);
			}
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.gameObject.isTemplate || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			if (c.running) return;
			c.running = true;
			try { Advance(c); }
			finally { c.running = false; }
		}

		static void Advance(Coroutine c)
		{
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); moved = false; c.stack.Clear(); }
				if (c.done) return;
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.frame = Time.m_frameCount;
				c.waitFor = null;
				if (y is WaitForSeconds) { c.kind = 1; c.until = Time.m_time + ((WaitForSeconds)y).seconds; }
				else if (y is WaitForEndOfFrame) c.kind = 2;
				else if (y is WaitForFixedUpdate) { c.kind = 3; c.until = fixedSteps; }
				else if (y is Coroutine || y is AsyncOperation || y is WWW) { c.kind = 4; c.waitFor = y; }
				else c.kind = 0;
				return;
			}
		}

		// A coroutine waiting on this one goes on in the same frame, as in Unity.
		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
			foreach (Coroutine w in coroutines.ToArray())
				if (!w.done && w.kind == 4 && w.waitFor == c && !w.owner.destroyed) Step(w);
		}

		static bool Ready(object w)
		{
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
				bool go;
				if (phase == 2) go = c.kind == 2;
				else if (phase == 3) go = c.kind == 3 && fixedSteps > c.until;
				else if (c.frame >= Time.m_frameCount) go = false;
				else if (c.kind == 0) go = true;
				else if (c.kind == 1) go = Time.m_time >= c.until;
				else if (c.kind == 4) go = Ready(c.waitFor);
				else go = false;
				if (go) Step(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.m_time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.time > Time.m_time) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0f) invokes.Remove(i);
				else i.time += i.rate > 0f ? i.rate : Time.m_deltaTime;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Invoke(i.owner, m, null);
			}
		}

		// ---- scenes ----
		internal static void LoadScene(string name)
		{
			Action build;
			if (Headless.Scenes == null || !Headless.Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table");
				return;
			}
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			loadedLevelName = name;
			Time.m_levelLoadTime = Time.m_time;
			Defer(build);
		}

		// ---- the frame ----
		internal static void Frame()
		{
			inFrame = true;
			try
			{
				Input.BeginFrame();
				float dt = Headless.FrameTime;
				Time.m_frameCount++;
				Time.m_unscaledDeltaTime = dt;
				Time.m_unscaledTime += dt;
				Time.m_deltaTime = dt * Time.timeScale;
				Time.m_time += Time.m_deltaTime;

				Action[] queued = nextFrame.ToArray();
				nextFrame.Clear();
				foreach (Action a in queued) a();

				RunStarts();
				while (Time.m_fixedTime + Time.fixedDeltaTime <= Time.m_time + 1e-7)
				{
					Time.m_fixedTime += Time.fixedDeltaTime;
					inFixed = true;
					try
					{
						Tick("FixedUpdate");
						Physics.Step(Time.fixedDeltaTime);
						fixedSteps++;
						ResumeCoroutines(3);
					}
					finally { inFixed = false; }
				}
				RunStarts();
				Tick("Update");
				RunInvokes();
				ResumeCoroutines(0);
				Tick("LateUpdate");

				if (pendingAsync != null)
				{
					AsyncOperation op = pendingAsync;
					if (op.progress < 0.9f - 1e-4f) op.progress = Math.Min(0.9f, op.progress + 0.1f);
					else if (op.allowSceneActivation) pendingScene = op.sceneName;
				}
				ResumeCoroutines(2);
				RunDestroys();
				if (pendingScene != null)
				{
					string name = pendingScene;
					pendingScene = null;
					AsyncOperation op = pendingAsync;
					if (op != null && op.sceneName == name) pendingAsync = null;
					LoadScene(name);
					if (op != null && op.sceneName == name) { op.progress = 1f; op.isDone = true; }
				}
			}
			finally { inFrame = false; }
		}

		internal static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			sceneObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			nextFrame.Clear();
			buildingTemplate = deferDepth = fixedSteps = 0;
			inFrame = inFixed = false;
			pendingScene = null;
			pendingAsync = null;
			loadedLevelName = "";
			Physics.Reset();
			Time.Reset();
		}
	}
}
