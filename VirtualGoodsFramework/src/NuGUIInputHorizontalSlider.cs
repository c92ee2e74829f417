using UnityEngine;

/// <summary>
/// UI element for slider controls like volume controls etc.
/// </summary>
public class NuGUIInputHorizontalSlider : NuGUIInputObject {
	public Vector2		uvActive;								// UV for when the slider is held down
	public Vector2		uvDisabled;								// UV for when the slider is disabled
	
	public bool			disablable;		
	public bool			disabledAtStart;
	
	private Vector2		uvNormal;

	public float		slideDistance;
	
	public bool			enableCallback = false;
	public string		callbackMsg = "OnButton";				// prefix of the callback message, sent as callbackMsg + "Up" or "Down"
	public GameObject	callbackReceiver = null;				// object that receives the callback messages

	public AudioClip	audioResponse;

	protected bool		disabled = false;
	
	private float leftMostLocation;
	private float rightMostLocation;

	protected override void OnSpriteSheetReady ( NuGUISpriteSheet spriteSheet ) {
		base.OnSpriteSheetReady ( spriteSheet );
		
		uvNormal = uv;
		
		if ( disabledAtStart ) {
			Disabled = true;
		}

		leftMostLocation = Location.x;
		// The slide distance is multiplied by the horizontal screen scale when the width flag
		// is set.
		rightMostLocation = Location.x + (slideDistance * ( scaleWidthToScreenWidth ? screenScale.x : 1 ) );
	}
	
	public float Value {
		get {
			// Maps the current x to 0..1; if slideDistance is 0 the range is empty and the
			// division is by zero.
			return Mathf.Clamp01( ( Location.x - leftMostLocation ) / ( rightMostLocation - leftMostLocation ) );
		}
	}
	
	public void SetAtValue ( float v ) {
		v = Mathf.Clamp01( v );
		// Example: left 100, right 300 and v 0.25 give x = 150.
		float x = ( v * ( rightMostLocation - leftMostLocation ) ) + leftMostLocation;
		LocationX = x;
	}
		
	public bool Disabled {
		get {
			return disabled;
		}
		set {
			if ( disablable ) {
				disabled = value;
				if ( value )
					UV = uvDisabled;
				else
					UV = uvNormal;
			}
		}
	}

	public GameObject CallbackReceiver {
		get {
			return callbackReceiver;
		}
		set {
			callbackReceiver = value;
		}
	}
	
	private object callbackPayload;
	
	public object CallbackPayload {
		get {
			return callbackPayload;
		}
		set {
			callbackPayload = value;
		}
	}
		
	public virtual void OnGUIDown( Touch touch ) {
		if ( ! disabled ) {
			UV = uvActive;
			
			if ( audioResponse ) {
				AudioSource.PlayClipAtPoint ( audioResponse, guiManager.FirstEnabledCamera.transform.position, guiManager.audioVolume );
			}
			
			// not using nuGUIManager to dispatch events so we don't have to set it in each button 
			if ( enableCallback && callbackReceiver != null ) {
				callbackReceiver.SendMessage( callbackMsg + "Down", callbackPayload, SendMessageOptions.DontRequireReceiver );
			}
			
			OnGUIDownImplHandler( touch );
		}
	}
	
	protected virtual void OnGUIDownImplHandler( Touch touch ) { }
	
	public virtual void ResetToDefault() {
		UV = uvNormal;
	}
	
	public virtual void OnGUIMoved( Touch touch ) { 
		// Follows the raw touch x unless disabled, clamped to the slider's range.
		if ( disabled ) {
			return;
		}
		float x = touch.position.x;
		
		// clamp to min/max
		if ( x > rightMostLocation ) {
			x = rightMostLocation;
		}
		else if ( x < leftMostLocation ) {
			x = leftMostLocation;
		}
		
		LocationX = x;
	}
	
	/// <summary>
	/// Unlike the button, an up is accepted here without a matching valid down.
	/// </summary>
	public virtual void OnGUIUp( Touch touch ) {
		if ( ! disabled ) {
			UV = uvNormal;
			
			if ( audioResponse ) {
				AudioSource.PlayClipAtPoint ( audioResponse, guiManager.FirstEnabledCamera.transform.position, guiManager.audioVolume );
			}
			
			OnGUIUpImplHandler( touch );
			
			if ( enableCallback && callbackReceiver != null ) {
				callbackReceiver.SendMessage( callbackMsg + "Up", callbackPayload, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	protected virtual void OnGUIUpImplHandler( Touch touch ) { }
}
