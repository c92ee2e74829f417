// Stands in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin), the GUIText/GUITexture elements,
// Font, TextMesh and Gizmos: plain state holders. Nothing is drawn or clicked: buttons answer false, fields
// give back their text, scroll views their position.
using System;
namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle
	{
		static readonly GUIStyle noStyle = new GUIStyle();
		public static GUIStyle none { get { return noStyle; } }
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		static GUISkin s;
		/// <summary>
		/// Unset, this is a blank GUISkin made on first use, unlike Unity's built-in default skin
		/// with its styles.
		/// </summary>
		public static GUISkin skin { get { if (s == null) s = new GUISkin(); return s; } set { s = value; } }
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static void Label(Rect r, Texture image, GUIStyle style) { }
		public static void Box(Rect r, string text) { }
		public static void Box(Rect r, string text, GUIStyle style) { }
		public static bool Button(Rect r, string text) { return false; }
		public static bool Button(Rect r, string text, GUIStyle style) { return false; }
		public static bool Toggle(Rect r, bool value, string text) { return value; }
		public static bool Toggle(Rect r, bool value, string text, GUIStyle style) { return value; }
		public static string TextField(Rect r, string text) { return text; }
		public static string TextField(Rect r, string text, GUIStyle style) { return text; }
		public static string PasswordField(Rect r, string password, char mask) { return password; }
		public static string PasswordField(Rect r, string password, char mask, GUIStyle style) { return password; }
		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, bool alwaysH, bool alwaysV) { return scroll; }
		public static Vector2 BeginScrollView(Rect r, Vector2 scroll, Rect view, bool alwaysH, bool alwaysV, GUIStyle h, GUIStyle v) { return scroll; }
		public static void EndScrollView() { }
		// Runs the window's contents, as Unity does during OnGUI.
		public static Rect Window(int id, Rect r, WindowFunction func, string title) { func(id); return r; }
		/// <summary>
		/// Nothing moves the window here, so Window returns its rectangle unchanged; in Unity,
		/// dragging changes the returned rectangle.
		/// </summary>
		public static void DragWindow() { }
		/// <summary>
		/// These do nothing here; in Unity they order windows and set keyboard focus.
		/// </summary>
		public static void BringWindowToFront(int id) { }
		public static void FocusWindow(int id) { }
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// These options carry no value and are ignored here; Unity's hold the size or expand
		/// setting for the layout.
		/// </summary>
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options) { return scroll; }
		public static void EndScrollView() { }
	}

	public class Font : Object
	{
		Material mat;
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
	}

	// Screen rectangles are in pixels from the lower left corner, as Unity's screen coordinates.
	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() { return new Rect(); }
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;

		// The transform's position is the fraction of the screen, its scale adds a screen fraction to the inset's size.
		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float sw = Screen.width, sh = Screen.height;
			return new Rect(p.x * sw - s.x * sw * 0.5f + pixelInset.x, p.y * sh - s.y * sh * 0.5f + pixelInset.y,
				s.x * sw + pixelInset.width, s.y * sh + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public TextAlignment alignment;
		public TextAnchor anchor;
		public float lineSpacing = 1f, tabSize = 4f;
		public Vector2 pixelOffset;
		Material mat;
		public Material material {
			get { if (mat == null) mat = font != null ? font.material : new Material(); return mat; }
			set { mat = value; }
		}

		// No font metrics here: each character is taken as 8 x 16 pixels.
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			// Tabs count as one character and alignment, tabSize and real glyph sizes play no
			// part, unlike Unity's measured text.
			float w = longest * 8f, h = lines.Length * 16f * lineSpacing;
			Vector3 p = transform.position;
			float x = p.x * Screen.width + pixelOffset.x, y = p.y * Screen.height + pixelOffset.y;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			return new Rect(x - w * 0.5f * col, y - h * (1f - 0.5f * row), w, h);
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
