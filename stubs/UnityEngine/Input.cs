// Stand-in for Unity's Input: key presses and the accelerometer come from Headless (PressKey, Acceleration);
// there is no mouse and no touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		internal static void Press(KeyCode k) { pressed.Add(k); }
		// Keys pressed before this frame are down and held in it; keys held last frame are released.
		internal static void BeginFrame()
		{
			up.Clear(); up.UnionWith(held);
			down.Clear(); down.UnionWith(pressed);
			held.Clear(); held.UnionWith(pressed);
			up.ExceptWith(held);
			pressed.Clear();
		}
		internal static void Reset() { pressed.Clear(); down.Clear(); held.Clear(); up.Clear(); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static Vector3 acceleration { get { return Headless.Acceleration; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
	}
}
