using UnityEngine;

//
// NuGUIGraphicObject
//
public class NuGUIGraphicObject : NuGUIObject {
	public Vector2				scale = new Vector2 ( 1, 1 );
	public Vector3				rotation;
	public Vector2				uv;
	public bool					phantomDimensions;

	private NuGUISpriteSheet	spriteSheet = null;
	private NuGUISprite			sprite = null;
		
	/// <summary>
	/// These handlers use the sprite without a null check, so they must only run after the sprite
	/// sheet has created it.
	/// </summary>
	protected override void OnWidthChanged () {
		sprite.Resize ( width, height );
	}
	
	protected override void OnHeightChanged () {
		sprite.Resize ( width, height );
	}
	
	protected override void OnLocationChanged () {
		NormalizeToScreen();
		if ( visible )
			sprite.Transform();
	}
	
	public Vector3 Rotation {
		get {
			return rotation;
		}
		set {
			rotation = value;
			transform.localEulerAngles = value;
			
			if ( visible ) {
				sprite.Transform();
			}
		}
	}
	
	public Vector2 Scale {
		get {
			return scale;
		}
		set {
			scale = value;
			transform.localScale = new Vector3 ( scale.x, scale.y, 1f );
			if ( visible )
				sprite.Transform();
		}
	}
	
	public Vector2 UV {
		get {
			return uv;
		}
		// The stored value is always kept; the sprite is updated once it exists.
		set {
			uv = value;
			if ( sprite != null ) {
				sprite.LowerLeftUV = value;
			}
		}
	}
	
	public NuGUISpriteSheet SpriteSheet {
		get {
			return spriteSheet;
		}
	}
	
	public NuGUISprite QuadSprite {
		get {
			return sprite;
		}
	}
	
	public override Color Tint {
		get {
			return color;
		}
		set {
			color = value;
			sprite.Color = value;
		}
	}
	
	public override float Depth {
		get {
			return depth;
		}
		set {
			depth = value;
			sprite.Depth = value;
		}
	}
	
	protected override void OnVisible () {
		if ( sprite == null )
			return;
		
		if ( visible ) {
			sprite.Hidden = false;
			sprite.Transform();			
		} else {
			sprite.Hidden = true;
		}
	}
	
	/// <summary>
	/// Performs the setup that needs the sprite sheet: screen scaling, placement, layer and sprite
	/// creation.
	/// </summary>
	protected virtual void OnSpriteSheetReady ( NuGUISpriteSheet spriteSheet ) {
		this.spriteSheet = spriteSheet;
		this.guiManager = spriteSheet.GUIManager;
		
		/// size adjustment
		if ( scaleWidthToScreenWidth ) { 
			scale.x *= screenScale.x;
		}
		// Example: width 100 with scale.x 1 and a screen scale of 2 gives an actual width of 200.
		actualWidth = width * scale.x;
		
		if ( scaleHeightToScreenHeight ) { 
			scale.y *= screenScale.y;
		}
		actualHeight = height * scale.y;

		Vector3 scaleCopy = transform.localScale;
		scaleCopy.x *= scale.x;
		scaleCopy.y *= scale.y;

		// Only root objects take the scale here; child objects keep their local scale.
		if ( parent == null )
			transform.localScale = scaleCopy;
		
		location = CalculateActualLocation ( location, scaleWidthToScreenWidth && scaleHeightToScreenHeight );
		currentLocation = location;
		
		
		NormalizeToScreen();		// offset to the top corner
		
		transform.localEulerAngles = rotation;
		
		//inherit layer from parent (usually gamecamera)
		gameObject.layer = spriteSheet.gameObject.layer;
		
		// Phantom objects get a zero-sized sprite with zero UV.
		if ( phantomDimensions ) {
			sprite = spriteSheet.AddSprite ( gameObject,
					 0, 0,
					 depth,
					 Vector2.zero );
		}
		else {
			sprite = spriteSheet.AddSprite ( gameObject,
					 width, height,	// no effect if given size of 0
					 depth,
					 uv );
			
		}
		
		// NOTE: Tint must be set BEFORE Visible
		Tint = color;
		// Reassigning Visible runs the visibility update so the new sprite is shown or hidden to
		// match.
		Visible = visible;
	}
	
	///
	/// Updates the quad associated with this nuGUIObject with the sprite sheet
	///
	public void UpdateTransform () {
		sprite.Transform();
	}
	
	/**
	    Normalize the anchoring on the screen by shifting the game object it's attached to
	    into screen-centred coordinates (with the y axis flipped).
	 */
	private void NormalizeToScreen () {
		// Integer division: on a 481-pixel-wide screen the half width is 240.
		Vector2 halfScreen = new Vector2 ( Screen.width / 2, Screen.height / 2 );

		Vector3 newPosition = new Vector3 ( currentLocation.x, currentLocation.y, depth );
			
		newPosition.x = newPosition.x - halfScreen.x;
		// Screen y runs downward from the top, the scene's y runs upward; a location y of 0 on a
		// 320-high screen gives 160.
		newPosition.y = halfScreen.y - newPosition.y;		//Yflip	
		
		gameObject.transform.localPosition = newPosition;
	}
}
