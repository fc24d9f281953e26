// Stand-in for Unity's Debug (log lines on standard error), UnityException, Gizmos (no-ops) and the plain
// components and assets the game only sets values on: audio, animation, particles, renderers, materials, cameras, lights.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
		/// <summary>
		/// DrawLine and DrawRay draw nothing in this stub, unlike Unity, which draws the line in
		/// the Scene view; Break likewise does nothing here instead of pausing the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}

namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	// ---- assets ----
	public class Texture : Object { public int width = 2, height = 2; }
	public class Texture2D : Texture { }
	public class Sprite : Object { public Texture2D texture = new Texture2D(); }
	public class AudioClip : Object { public float length; }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}
	public class Mesh : Object { }
	public class RuntimeAnimatorController : Object { }

	// ---- audio ----
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// PlayClipAtPoint plays nothing in this stub, unlike Unity, which creates a temporary
		/// object with an AudioSource at the position and plays the clip there.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	// ---- animation ----
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string playing { get; private set; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void Play(string stateName) { playing = stateName; }
	}

	// ---- particles and renderers ----
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
	public class TrailRenderer : Renderer { public float time = 5f; }
	/// <summary>
	/// SetPosition ignores its arguments in this stub, where Unity stores the vertex position of
	/// the line.
	/// </summary>
	public class LineRenderer : Renderer { public void SetPosition(int index, Vector3 position) { } }
	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }
	public class ParticleEmitter : Component { public bool emit = true; }
	public class ParticleSystem : Component
	{
		public float startSize = 1f, startSpeed = 5f, startLifetime = 5f;
		[NonSerialized] bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		/// <summary>
		/// Clear does nothing here, while Unity's Clear removes all live particles.
		/// </summary>
		public void Clear() { }
	}
	public class TextMesh : Component { public string text = ""; }

	// ---- cameras and lights ----
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, aspect = 1280f / 720f;
		public bool orthographic;

		// The first enabled camera tagged MainCamera on an active scene object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.ActiveSceneObjects())
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		// Pinhole (or orthographic) projection onto the 1280 x 720 screen; z is the distance along the view axis.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = orthographic ? orthographicSize : (l.z != 0f ? l.z : 1e-6f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfW = halfH * aspect;
			return new Vector3(0.5f + l.x / (2f * halfW), 0.5f + l.y / (2f * halfH), l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}
	public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }
}
