// Stands in for UnityEngine.Input. The start and the tests set the state with the stand-in's own setters
// (SetTouches, SetKeyDown); key presses and touches last one frame. There is no mouse (never pressed, at 0,0) and
// every axis is 0.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Touch[] m_touches = new Touch[0];
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }
		public static int touchCount { get { return m_touches.Length; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool anyKey { get { return down.Count > 0; } }
		public static float GetAxis(string axisName) { return 0f; }

		// --- the stand-in's setters ---
		// Touches seen during the next frame only.
		public static void SetTouches(params Touch[] touches) { m_touches = touches ?? new Touch[0]; }
		// A key pressed and released within the next frame.
		public static void SetKeyDown(KeyCode key) { down.Add(key); }

		internal static void EndFrame()
		{
			m_touches = new Touch[0];
			down.Clear();
		}
		internal static void Reset() { EndFrame(); }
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
