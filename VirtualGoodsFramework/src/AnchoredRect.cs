using UnityEngine;

/// <summary>
/// Rect that is anchored to whatever corner of the screen you want and is scaled according to ScaledScreen
/// You can add offsets for things like safe area/font offset
/// </summary>
public struct AnchoredRect
{
	Rect rect;

	HAlign _hAlign;
	VAlign _vAlign;

	HAnchor _hAnchor;
	VAnchor _vAnchor;

	Vector2 _offset;

	/// <summary>
	/// These two constructors use x and y exactly as given, with no alignment or anchoring applied.
	/// </summary>
	public AnchoredRect(float x, float y, float width, float height)
	{
		rect = new Rect(x, y, width, height);
		_offset = Vector2.zero;

		_hAlign = HAlign.None;
		_vAlign = VAlign.None;

		_hAnchor = HAnchor.Left;
		_vAnchor = VAnchor.Top;
	}
	public AnchoredRect(Rect r)
	{
		rect = new Rect(r.x, r.y, r.width, r.height);
		_offset = Vector2.zero;

		_hAlign = HAlign.None;
		_vAlign = VAlign.None;

		_hAnchor = HAnchor.Left;
		_vAnchor = VAnchor.Top;
	}

	public AnchoredRect(float x, float y, float width, float height, HAnchor hAnchor, VAnchor vAnchor)
	{
		rect = new Rect(x, y, width, height);
		_offset = Vector2.zero;

		_hAnchor = hAnchor;
		_vAnchor = vAnchor;

		_hAlign = HAlign.None;
		_vAlign = VAlign.None;

		AdjustToActualPosition();
	}
	public AnchoredRect(float x, float y, float width, float height, HAlign hAlign, VAlign vAlign)
	{
		rect = new Rect(x, y, width, height);
		_offset = Vector2.zero;

		_hAnchor = HAnchor.Left;
		_vAnchor = VAnchor.Top;

		_hAlign = hAlign;
		_vAlign = vAlign;

		AdjustToActualPosition();
	}
	public AnchoredRect(float x, float y, float width, float height, HAnchor hAnchor, VAnchor vAnchor, HAlign hAlign, VAlign vAlign)
	{
		rect = new Rect(x, y, width, height);
		_offset = Vector2.zero;

		_hAnchor = hAnchor;
		_vAnchor = vAnchor;

		_hAlign = hAlign;
		_vAlign = vAlign;

		AdjustToActualPosition();
	}

	/// <summary>
	/// adjust to the actual screen pos
	/// </summary>
	void AdjustToActualPosition()
	{
		// Alignment replaces x or y with a screen edge or centre, and None keeps the value passed
		// in. Screen.width / 2 is integer division, so an 801-wide screen gives 400.
		switch (_hAlign)
		{
			case HAlign.Center: rect.x = Screen.width / 2; break;
			case HAlign.Left: rect.x = 0; break;
			case HAlign.Right: rect.x = Screen.width; break;
		}
		switch (_vAlign)
		{
			// y grows downward here: Bottom is Screen.height and Top is 0.
			case VAlign.Bottom: rect.y = Screen.height; break;
			case VAlign.Center: rect.y = Screen.height / 2; break;
			case VAlign.Top: rect.y = 0; break;
		}

		// Anchoring runs after alignment and shifts by the rect's own size. With Screen.width 800,
		// width 100, HAlign.Right and HAnchor.Right, x = 700.
		switch (_hAnchor)
		{
			case HAnchor.Center: rect.x -= rect.width / 2; break;
			case HAnchor.Right: rect.x -= rect.width; break;
		}
		switch (_vAnchor)
		{
			case VAnchor.Center: rect.y -= rect.height / 2; break;
			case VAnchor.Bottom: rect.y -= rect.height; break;
		}
	}

	/// <summary>
	/// can be used for SafeArea or FontOffset, will be scaled according to ScaledScreen
	/// </summary>
	public Vector2 offset
	{
		get { return _offset; }
		set
		{
			// Remove the previous offset first so a new value replaces it instead of adding up.
			// With scale (2,2), setting (5,0) then (3,0) moves x by +10, then by -10+6.
			rect.x -= _offset.x;
			rect.y -= _offset.y;

			_offset = Vector2.Scale(value, ScaledScreen.scale);

			rect.x += _offset.x;
			rect.y += _offset.y;
		}
	}

	public float x
	{
		get { return rect.x; }
		// Raw, unscaled position; it overwrites any offset already added to x.
		set { rect.x = value; }
	}
	public float y
	{
		get { return rect.y; }
		set { rect.y = value; }
	}
	/// <summary>
	/// size of the width is automatically scaled
	/// </summary>
	public float width
	{
		get { return rect.width; }
		// Constructor sizes are stored unscaled; only these setters apply ScaledScreen.scale.
		set { rect.width = value * ScaledScreen.scale.x; }
	}
	/// <summary>
	/// size of the height is automatically scaled
	/// </summary>
	public float height
	{
		get { return rect.height; }
		set { rect.height = value * ScaledScreen.scale.y; }
	}

	/// <summary>
	/// actual rect
	/// </summary>
	public Rect Rect { get { return rect; } }

	/// <summary>
	/// Scales position as well as size; the caller's Rect is unchanged since it is passed by value.
	/// </summary>
	public static Rect Scaled(Rect rect)
	{
		rect.x *= ScaledScreen.scale.x;
		rect.y *= ScaledScreen.scale.y;
		rect.width *= ScaledScreen.scale.x;
		rect.height *= ScaledScreen.scale.y;
		return rect;
	}
}
