using System;
using UnityEngine;
using NuGui;

/// <summary>
/// One quad on a shared NuGUISpriteSheet; the index fields point into that sheet's buffers, and
/// most setters push changes to it at once.
/// </summary>
public class NuGUISprite
{
	public Vector3 offset = Vector3.zero;
	
	private float _width;
	private float _height;
	private float _depth;
	
	private Vector2 lowerLeftUV;
	private Vector2 uvDimensions;
	private Color _color = Color.white;
	
	private GameObject _client;
	public Transform clientTransform;
	
	private NuGUISpriteSheet _sheet;
	
	private bool _hidden = false;

	public int index;

	// Position of verticies in unity screen coordinates
	public Vector3 v1 = Vector3.zero;
	public Vector3 v2 = Vector3.zero;
	public Vector3 v3 = Vector3.zero;
	public Vector3 v4 = Vector3.zero;

	// Corresponding mesh indices
	public int mv1, mv2, mv3, mv4; 
	// Index of uvEntry in SpriteSheet.UVBuffer for this sprite
	public int uv1, uv2, uv3, uv4;
	// Index of color value in SpriteSheet.ColorBuffer for this sprite
	public int cv1, cv2, cv3, cv4;
	// Index of triangle value in SpriteSheet.TriangleBuffer for this sprite
	public int tv1, tv2, tv3, tv4, tv5, tv6;
	
	public NuGUISprite()
	{
		
	}
	
	public NuGUISpriteSheet Sheet
	{
		get { return _sheet; }
		set { _sheet = value;}
		
	}

	public GameObject Client
	{
		get { return _client; }
		set
		{
			_client = value;
			if(_client != null)
			{
				clientTransform = _client.transform;
			} else {
				clientTransform = null;
			}
		}
	}
	
	public float Depth
	{
		get { return _depth; }
		set {
			_depth = value;
			// Changing depth re-sorts the sheet's active list, so Sheet must be set before Depth
			// is assigned.
			_sheet.SortActiveList(this);
		}
		
	}
	
	/// <value>
	/// The lower left UVCoordinate.in PIXEL coordinate space.
	/// </value>
	public Vector2 LowerLeftUV
	{
		get { return lowerLeftUV; }
		set {
			// The value is taken in pixels but stored as UV, so the getter returns UV coordinates,
			// not what was set.
			lowerLeftUV = _sheet.PixelCoordToUVCoord(value);
			_sheet.UpdateUV(this);
		}
	}
	
	/// <value>
	/// The UV dimensions measured in UV coordinate space...NOT PIXEL spce.
	/// </value>
	public Vector2 UVDimensions
	{
		get { return uvDimensions; }
		set {
			
			uvDimensions = value;
			// Unlike LowerLeftUV, this value is stored as given, with no pixel conversion.
			_sheet.UpdateUV(this);
		}
	}
	
	
	public float Width
	{
		get { return _width; }
	}

	public float Height
	{
		get { return _height; }
	}
	
	public bool Hidden
	{
		get { return _hidden; }
		set {
			
			// Setting the same value does nothing, so the sheet is never told twice to hide or
			// show a sprite.
			if(value == _hidden)
				return;
			else
			{
				_hidden = value;
				
				if(value == true)
					Sheet.HideSprite(this);
				else
					Sheet.ShowSprite(this);
			}
		}

	}
	
	public Color Color
	{
		get { return _color; }
		set
		{
			_color = value;
			Sheet.UpdateColors(this);
		}
		
	}
	
	/// <summary>
	/// Sets the size of the sprite using XY plane
	/// </summary>
	/// <param name='width'>
	/// width = the width dimension in Unity units, not pixels
	/// </param>
	/// <param name='height'>
	/// height = the height dimension in Unity units, not pixels
	/// </param>
	public void SetSizeXY(float width, float height)
	{
		this._width = width;
		this._height = height;
		
		// Vertices run top-left, bottom-left, bottom-right, top-right around offset; for width 4
		// and height 2 with no offset, v1 is (-2,1,0) and v3 is (2,-1,0).
		v1 = offset + new Vector3(-1*width/2.0f, height/2.0f, 0.0f);
		v2 = offset + new Vector3(-1*width/2.0f, -1*height/2.0f, 0.0f);
		v3 = offset + new Vector3(width/2.0f, -1*height/2.0f, 0.0f);
		v4 = offset + new Vector3(width/2.0f, height/2.0f, 0.0f);
		
		//Update this sprite's vertex position in the sheet
		Transform();
	}
	
	/// <summary>
	/// Sets the size of this sprite using XZ plane
	/// </summary>
	/// <param name='width'>
	/// width = the width dimension in Unity units, not pixels
	/// </param>
	/// <param name='height'>
	/// height = the height dimension in Unity units, not pixels
	/// </param>
	public void SetSizeXZ(float width, float height)
	{
		this._width = width;
		this._height = height;
		this.v1 = offset + new Vector3(-1*width/2.0f, 0.0f, height/2.0f);
		this.v2 = offset + new Vector3(-1*width/2.0f, 0.0f, -1*height/2.0f);
		this.v3 = offset + new Vector3(width/2.0f, 0.0f, -1*height/2.0f);
		this.v4 = offset + new Vector3(width/2.0f, 0.0f, height/2.0f);
		Transform();
		
	}
	
	public void SetSizeYZ(float width, float height)
	{
		this._width = width;
		this._height = height;
		
		this.v1 = offset + new Vector3(0.0f, height/2.0f, -1*width/2.0f);
		this.v2 = offset + new Vector3(0.0f, -1*height/2.0f, -1*width/2.0f);
		this.v3 = offset + new Vector3(0.0f, -1*height/2.0f, width/2.0f);
		this.v4 = offset + new Vector3(0.0f, height/2.0f, width/2.0f);

		Transform();
	}
	
	
	/// <summary>
	/// Resize the specified width and height using pixel dimensions.
	/// </summary>
	/// <param name='width'>
	/// Width.
	/// </param>
	/// <param name='height'>
	/// Height.
	/// </param>
	/// This is the fastest and preferred way to resize a sprite.
	public void Resize(float width, float height)
	{
		//Set Sprite size along given plane
		switch(this.Sheet.plane)
		{	
		case GUIPlane.XY: this.SetSizeXY(width, height); break;
		case GUIPlane.XZ: this.SetSizeXZ(width, height);break;
		case GUIPlane.YZ: this.SetSizeYZ(width,height); break;
		}

		//Convert width and height back into UV space for future calculations
		uvDimensions = Sheet.PixelSpaceToUVSpace((int)width, (int)height);
	}
	
	public void Transform()
	{
		// Hidden sprites keep their new vertices locally, but the sheet is not updated while they
		// are hidden.
		if(!Hidden)
			Sheet.UpdatePositions(this);
	}
}
