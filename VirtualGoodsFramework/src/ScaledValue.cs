/*
 * Holds one global scale, the actual screen size divided by a reference size, and builds
 * rectangles and vectors whose values are multiplied by it. ScaledScreen.Initialize, or the
 * ScaledScreen constructor, must run first. Until then the scale is zero, so every ScaledRect and
 * ScaledVector2 comes out as zero. A ScaledRect can also snap to a screen edge or the centre and
 * shift by its own size.
 */
using UnityEngine;

/// <summary>
//Rectangle class will work similar to Unity's Rect but scale
//all new rectangle's values to screen
/// </summary>
public struct ScaledRect
{
	private Rect rect;
	
	private HAlign _hAlign;
	private VAlign _vAlign;
	private HAnchor _hAnchor;
	private VAnchor _vAnchor;
	private Vector2 _offset;

	/// <summary>
	/// Constructor to create a rectangle that scales dimensions
	/// </summary>
	public ScaledRect(float x, float y, float width, float height)
	{
		Vector2 screenScale = ScaledScreen.scale;
		// Each value is multiplied by the scale for its own axis. With a reference width of 480 on
		// a 960-wide screen, scale.x is 2, so x 10 and width 100 become 20 and 200. No alignment
		// or anchoring is applied here.
		rect = new Rect(x*screenScale.x, y*screenScale.y, width*screenScale.x, height*screenScale.y);
		_offset = Vector2.zero;
		_hAlign = HAlign.None;
		_vAlign = VAlign.None;
		_hAnchor = HAnchor.Left;
		_vAnchor = VAnchor.Top;
	}

	public ScaledRect(Rect r)
	{
		Vector2 screenScale = ScaledScreen.scale;
		rect = new Rect(r.x*screenScale.x, r.y*screenScale.y, r.width*screenScale.x, r.height*screenScale.y);
		_offset = Vector2.zero;
		_hAlign = HAlign.None;
		_vAlign = VAlign.None;
		_hAnchor = HAnchor.Left;
		_vAnchor = VAnchor.Top;
	}

	public ScaledRect(float x, float y, float width, float height, 
		  				HAnchor hAnchor, VAnchor vAnchor )
	{
		Vector2 screenScale = ScaledScreen.scale;
		rect = new Rect(x*screenScale.x, y*screenScale.y, width*screenScale.x, height*screenScale.y);
		_offset = Vector2.zero;
		_hAnchor = hAnchor;
		_vAnchor = vAnchor;
		_hAlign = HAlign.None;
		_vAlign = VAlign.None;
		// This call comes after every field is assigned, because a struct constructor may only
		// call an instance method once all fields are definitely assigned.
		AdjustToActualPosition();
	}

	public ScaledRect(float x, float y, float width, float height, 
		  				HAlign hAlign, VAlign vAlign )
	{
		Vector2 screenScale = ScaledScreen.scale;
		rect = new Rect(x*screenScale.x, y*screenScale.y, width*screenScale.x, height*screenScale.y);
		_offset = Vector2.zero;
		_hAnchor = HAnchor.Left;
		_vAnchor = VAnchor.Top;
		_hAlign = hAlign;
		_vAlign = vAlign;
		AdjustToActualPosition();
	}

	public ScaledRect(float x, float y, float width, float height, 
		  				HAnchor hAnchor, VAnchor vAnchor, HAlign hAlign, VAlign vAlign)
	{
		Vector2 screenScale = ScaledScreen.scale;
		rect = new Rect(x*screenScale.x, y*screenScale.y, width*screenScale.x, height*screenScale.y);
		_offset = Vector2.zero;
		_hAnchor = hAnchor;
		_vAnchor = vAnchor;
		_hAlign = hAlign;
		_vAlign = vAlign;
		AdjustToActualPosition();
	}

	/// <summary>
	/// Alignment replaces the scaled x or y with a screen edge or the centre; None keeps the value.
	/// Anchoring then shifts the rect by its own size. For example, on an 800-wide screen,
	/// HAlign.Right with HAnchor.Right and width 100 gives x = 800 - 100 = 700, so the rect sits
	/// flush with the right edge.
	/// </summary>
	private void AdjustToActualPosition()
	{
		switch(_hAlign)
		{
			// Screen.width/2 is integer division, so an odd width of 801 gives 400.
			case HAlign.Center: rect.x = Screen.width/2; break;
			case HAlign.Left: rect.x = 0; break;
			case HAlign.Right: rect.x = Screen.width; break;
		}
		
		switch(_vAlign)
		{
			case VAlign.Bottom: rect.y = Screen.height; break;
			case VAlign.Center: rect.y = Screen.height/2; break;
			case VAlign.Top: rect.y = 0; break;
		}
				
		switch(_hAnchor)
		{
			case HAnchor.Center: rect.x -= rect.width/2.0f; break;
			case HAnchor.Right: rect.x -= rect.width; break;
		}

		switch(_vAnchor)
		{
			case VAnchor.Center: rect.y -= rect.height/2.0f; break;
			case VAnchor.Bottom: rect.y -= rect.height; break;
		}
	}

	public Vector2 offset
	{
		get
		{
			return(_offset);
		}
		set
		{
			// The old offset is taken off before the new one is added, so each set replaces the
			// offset rather than adding to it. The new value is scaled: an offset of (10,0) at
			// scale 2 moves the rect by 20.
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
		// x and y are stored as given, with no scaling, while the width and height setters
		// multiply by the scale.
		set { rect.x = value; }
	}
	
	public float y
	{
		get { return rect.y; }
		set { rect.y = value; }
	}

	public float width
	{
		get { return rect.width; }
		set { rect.width = value * ScaledScreen.scale.x; }
	}

	public float height
	{
		get { return rect.height; }
		set { rect.height = value * ScaledScreen.scale.y; }
	}

	public Rect Rect
	{
		get { return rect; }
	}
	
	/// <summary>
	/// Convenience method to scale rectangle to screen
	/// </summary>
	public static Rect Scaled(Rect rect)
	{
		// Rect is a struct, so this changes a copy and leaves the caller's rect as it was.
		rect.x *= ScaledScreen.scale.x;
		rect.y *= ScaledScreen.scale.y;
		rect.width *= ScaledScreen.scale.x;
		rect.height *= ScaledScreen.scale.y;
		return(rect);
	}
}

/// <summary>
/// Holds the global scale between the actual screen and the reference screen size
/// </summary>
public struct ScaledScreen
{
	private static Vector2 _screenScale;
	private static float _referenceScreenWidth;
	private static float _referenceScreenHeight;

	public ScaledScreen(float refScreenWidth, float refScreenHeight)
	{
		_referenceScreenWidth = refScreenWidth;
		_referenceScreenHeight = refScreenHeight;
		// Screen.width is divided by a float property, so there is no integer truncation: a
		// 1024x768 screen with a 512x384 reference gives (2,2).
		_screenScale = new Vector2(Screen.width/referenceScreenWidth, Screen.height/referenceScreenHeight);
	}

	public static Vector2 scale
	{
		get { return _screenScale; }
	}

	public static float referenceScreenWidth
	{
		get { return _referenceScreenWidth; }
	}

	public static float referenceScreenHeight
	{
		get { return _referenceScreenHeight; }
	}

	public static void Initialize(float refScreenWidth, float refScreenHeight)
	{
		_referenceScreenWidth = refScreenWidth;
		_referenceScreenHeight = refScreenHeight;
		// The scale is read from the screen size only when this runs, so a later resolution change
		// is not reflected until Initialize is called again.
		_screenScale = new Vector2(Screen.width/referenceScreenWidth, Screen.height/referenceScreenHeight);
	}
}

/// <summary>
/// Vector that scales its values to screen
/// </summary>
public struct ScaledVector2
{
	private Vector2 vector2;

	public static float referenceScreenWidth;
	public static float referenceScreenHeight;

	public ScaledVector2(float x, float y)
	{
		vector2 = new Vector2(x*ScaledScreen.scale.x, y*ScaledScreen.scale.y);
	}

	public ScaledVector2(Vector2 vector)
	{
		vector2 = Scaled(vector);
	}

	public Vector2 Vector2
	{
		get { return vector2; }
	}

	public float x
	{
		get { return vector2.x; }
	}

	public float y
	{
		get { return vector2.y; }
	}

	/// <summary>
	/// Convenience method to scale a vector to screen
	/// </summary>
	public static Vector2 Scaled(Vector2 vector2)
	{
		return(Vector2.Scale(vector2, ScaledScreen.scale));
	}
}
