/*
 * Drives a GUITexture so that the NuGUI manager can place, size, tint, layer and hide it like its
 * other objects. Positions are kept in currentLocation as the texture's centre, measured down from
 * the top of the screen. They are turned into the GUITexture's pixelInset by subtracting half the
 * texture size and flipping Y against the manager's reference screen height. OnGUIManagerReady
 * must run before LocationY or Location is set, because those read guiManager.
 */
using UnityEngine;

// Use this component to display wrappers for Unity's 2D textures (from the PNG you import to your texture atlas).
[RequireComponent(typeof(GUITexture))]
public class NuGUITextureObject : NuGUIObject
{
	public NuGUITextureObject()
	{
	}
	
	#region Manager Properties
	
	// GET/SET THE TEXTURE SHOWN BY UNITY'S 2D TEXTURE DISPLAY COMPONENT
	public Texture Texture
	{
		get
		{
			return guiTexture.texture;
		}
		set
		{
			guiTexture.texture = value;
		}
	}
	
	#endregion
	
	#region NuGUIObject Overrides

	public override Color Tint
	{
		get
		{
			return guiTexture.color;
		}
		set
		{
			guiTexture.color = value;
		}
	}
	
	protected override void OnLocationChanged()
	{
		Rect inset = guiTexture.pixelInset;
		inset.x = currentLocation.x - guiTexture.texture.width/2;
		// With referenceScreenHeight 480, location y 100 and a 64-pixel-tall texture, inset.y =
		// 480 - 100 - 32 = 348; the halving is integer division, so an odd height of 65 also gives
		// 32.
		inset.y = guiManager.referenceScreenHeight - currentLocation.y - guiTexture.texture.height/2;
		guiTexture.pixelInset = inset;
	}
	
	public override float LocationX
	{
		get
		{
			return currentLocation.x;
		}
		set
		{
			currentLocation.x = value;
			Rect inset = guiTexture.pixelInset;
			inset.x = currentLocation.x - guiTexture.texture.width/2;
			guiTexture.pixelInset = inset;
		}
	}
	
	public override float LocationY
	{
		get
		{
			return currentLocation.y;
		}
		set
		{
			currentLocation.y = value;
			Rect inset = guiTexture.pixelInset;
			inset.y = guiManager.referenceScreenHeight - currentLocation.y - guiTexture.texture.height/2;
			guiTexture.pixelInset = inset;
		}
	}
	
	public override float Width
	{
		get
		{
			return guiTexture.pixelInset.width;
		}
		set
		{
			Rect inset = guiTexture.pixelInset;
			inset.width = value;
			guiTexture.pixelInset = inset;
		}
	}	
	
	public override float Height
	{
		get
		{
			return guiTexture.pixelInset.height;
		}
		set
		{
			Rect inset = guiTexture.pixelInset;
			inset.height = value;
			guiTexture.pixelInset = inset;
		}
	}	
	
	public override float Depth
	{
		get
		{
			return depth;
		}
		set
		{
			depth = value;
			// Setting the position also zeroes x and y, which is harmless because the GUITexture
			// draws from pixelInset and only z is used for layering.
			transform.position = new Vector3(0,0,value);
		}
	}
	
	protected override void OnVisible()
	{
		gameObject.active = visible;
	}
	#endregion
	
	public bool CheckHit(Vector3 coords)
	{
		return guiTexture.HitTest(coords);
	}
	
	public void OnGUIManagerReady(NuGUIManager guiManager)
	{
		this.guiManager = guiManager;
		
		// Replays the serialized fields through the property setters so the GUITexture matches
		// them, and starts the object hidden.
		Visible = false;
		Depth = depth;
		Width = width;
		Height = height;
		// The stored location is rewritten here, so calling this again would convert an already
		// converted value; true is passed only when both axes scale to the screen.
		location = CalculateActualLocation(location, scaleWidthToScreenWidth && scaleHeightToScreenHeight);
		currentLocation = location;;
		Location = location;
		
		// ready to use!
	}	
}
