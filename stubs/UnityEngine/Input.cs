// Stands in for UnityEngine.Input. The start and the tests set the state with the stand-in's own setters
// (SetTouches, SetKeyDown); "Down" states and touches last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Touch[] m_touches = new Touch[0];
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; set; }
		public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }
		public static int touchCount { get { return m_touches.Length; } }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key) || tapped.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKey { get { return held.Count > 0 || tapped.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; } }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		// --- the stand-in's setters ---
		// Touches seen during the next frame only.
		public static void SetTouches(params Touch[] touches) { m_touches = touches ?? new Touch[0]; }
		// A key pressed and released within the next frame.
		public static void SetKeyDown(KeyCode key) { down.Add(key); tapped.Add(key); }

		internal static void EndFrame()
		{
			m_touches = new Touch[0];
			down.Clear(); tapped.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
		}
		internal static void Reset()
		{
			m_touches = new Touch[0];
			held.Clear(); down.Clear(); tapped.Clear(); axes.Clear();
			for (int i = 0; i < 3; i++) mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		BackQuote = 96, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift = 304, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
}
