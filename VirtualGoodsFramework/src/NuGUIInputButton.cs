using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
  Button element, subclasses nuGUIObject.
 */
public class NuGUIInputButton : NuGUIInputObject {
	public enum State { Up = 0, Down = 1, UpAndDown = 2 };

	/// <summary>
	/// Set on a valid touch down and required on touch up before the press counts.
	/// </summary>
	private bool		downValid = false;
	
	public Vector2		uvActive;								// UV for when the button is held down
	public Vector2		uvOn;									// UV for the toggle button ON state
	public Vector2		uvDisabled;								// UV for when the button is disabled
	
	public bool			toggleButton = false;					// toggle button (e.g. maintain active state after up)
	public bool			disablable;		
	public bool			disabledAtStart;
	
	private Vector2		uvNormal;
	
	public bool			enableTouchMonitor = true;		// if touch doesn't match lift off event within X seconds, reset button
	public bool			enableCallback = false;
	public string		callbackMsg = "OnButton";				// prefix of the callback message, sent as callbackMsg + "Up" or "Down"
	public GameObject	callbackReceiver = null;				// object that receives the callback messages
	public float		callbackDelay = 0.2f;					// delay before a callback message is sent
	public State		sendCallbackWhen = State.Up;			// send the callback on down, on up, or on both
	
	public AudioClip	audioResponse;
	
	protected bool		monitoringValid;
	protected bool		disabled = false;
	protected bool		on = false;							// ON == true for toggle buttons
	
	public bool 	cancelOnMove;
	
	/// <summary>
	/// Seconds a press may stay held before the touch monitor resets the button.
	/// </summary>
	private static float			TOUCH_MONITOR_TRIGGER = 0.6f;
	
	protected override void OnSpriteSheetReady ( NuGUISpriteSheet spriteSheet ) {
		base.OnSpriteSheetReady ( spriteSheet );
		
		// The UV in effect once the sprite sheet is ready becomes the normal look restored by
		// Disabled, On and reset.
		uvNormal = uv;
		
		if ( disabledAtStart ) {
			Disabled = true;
		}
	}
		
	public bool Disabled {
		get {
			return disabled;
		}
		set {
			// Ignored on buttons that are not disablable; the flag and the look stay as they are.
			if ( disablable ) {
				disabled = value;
				if ( value )
					UV = uvDisabled;
				else
					UV = uvNormal;
			}
		}
	}
	
	public bool On {
		get {
			return on;
		}
		set {
			// A disabled button keeps its toggle state; the assignment is dropped.
			if ( ! disabled ) {
				on = value;
				if ( value )
					UV = uvOn;
				else
					UV = uvNormal;
			}
		}
	}

	public bool DownValid {
		get {
			return downValid;
		}
		set {
			downValid = value;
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
			gameObject.SendMessageUpwards( "OnScreenTouched", touch.position, SendMessageOptions.DontRequireReceiver );
			DownValid = true;
			
			UV = uvActive;
			
			if ( sendCallbackWhen == State.Down || sendCallbackWhen == State.UpAndDown ) {
				// not using nuGUIManager to dispatch events so we don't have to set it in each button 
				if ( enableCallback && callbackReceiver != null ) {
					if ( callbackDelay > 0 ) {
						Invoke( "_DownCallback", callbackDelay );
					}
					else {
						callbackReceiver.SendMessage( callbackMsg + "Down", callbackPayload, SendMessageOptions.DontRequireReceiver );
					}
				}
			}
			
			OnGUIDownImplHandler( touch );
			
			// Stops any earlier monitor so only the latest press can time out.
			StopAllCoroutines();
			if ( enableTouchMonitor ) {
				StartCoroutine( "TouchMonitor" );
			}
		}
	}
	
	private void _DownCallback() {
		callbackReceiver.SendMessage( callbackMsg + "Down", callbackPayload, SendMessageOptions.DontRequireReceiver );
	}
	
	private IEnumerator TouchMonitor() {
		monitoringValid = true;
		yield return new WaitForSeconds ( TOUCH_MONITOR_TRIGGER );
		// Cleared by touch up or move-cancel, so a press that ends within the trigger time is not
		// reset.
		if ( monitoringValid ) {
			ResetToDefault();
		}
	}
	
	
	public virtual void ResetToDefault() {
		DownValid = false;
		if ( toggleButton )
			UV = On ? uvActive : uvNormal;
		else
			UV = uvNormal;
		
		gameObject.SendMessage ( "OnButtonResetToDefault", SendMessageOptions.DontRequireReceiver );
	}
	
	protected virtual void OnGUIDownImplHandler( Touch touch ) { }
	
	public virtual void OnGUIMoved( Touch touch ) { 
		if ( cancelOnMove && ! disabled && DownValid ) {
			monitoringValid = false;
			ResetToDefault();
		}
	}
	
	public virtual void OnGUIUp( Touch touch ) {
		// Cleared before the disabled check so even a disabled button stops a pending monitor
		// reset.
		monitoringValid = false;
		
		if ( ! disabled ) {
			if ( DownValid ) {
				if ( audioResponse ) {
					AudioSource.PlayClipAtPoint ( audioResponse, guiManager.FirstEnabledCamera.transform.position, guiManager.audioVolume );
				}
				
				if ( toggleButton ) {
					// Goes through On, which shows uvOn or uvNormal to match the new state.
					On = !On;
				}
				else {
					UV = uvNormal;
				}
				
				OnGUIUpImplHandler( touch );
				
				if ( sendCallbackWhen == State.Up || sendCallbackWhen == State.UpAndDown ) {
					if ( enableCallback && callbackReceiver != null ) {
						if ( callbackDelay > 0 ) {
							Invoke( "_UpCallback", callbackDelay );
						}
						else {
							callbackReceiver.SendMessage( callbackMsg + "Up", callbackPayload, SendMessageOptions.DontRequireReceiver );
						}
					}
				}
				
				DownValid = false;
			}
			else {
				// An up without a valid down only restores the normal look; no sound and no
				// callback.
				UV = uvNormal;
			}
		}
	}
	
	private void _UpCallback() {
		callbackReceiver.SendMessage( callbackMsg + "Up", callbackPayload, SendMessageOptions.DontRequireReceiver );
	}
	
	protected virtual void OnGUIUpImplHandler( Touch touch ) { }
}
