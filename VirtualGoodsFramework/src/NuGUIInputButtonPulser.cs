/*
 * Gives a button a press pulse. On touch down it moves to depth -50 and scales up; on release or
 * reset it scales back and its depth is restored.
 */
using UnityEngine;

[RequireComponent(typeof(NuGUIInputButton))]
public class NuGUIInputButtonPulser : MonoBehaviour {
	public float		widthDeltaPercentage = 0.25f;
	public float		heightDeltaPercentage = 0.25f;
	public float		outPulseSpeed = 0.1f;
	public float		inPulseSpeed = 0.1f;
	public Ani.AnimationEasingType 	outEasingType;
	public Ani.AnimationEasingType 	inEasingType;
	
	private NuGUIInputButton	button;
	private Vector2				normalScale;
	private Vector2				pulseScale;
	private float				normalDepth;
	
	void Start () {
		button = gameObject.GetComponent ( typeof( NuGUIInputButton ) ) as NuGUIInputButton;
		normalDepth = button.Depth;
		normalScale = button.Scale;
		// Each axis grows by its percentage, e.g. scale (1, 1) with 0.25 gives (1.25, 1.25).
		pulseScale.x = normalScale.x * ( 1f + widthDeltaPercentage );
		pulseScale.y = normalScale.y * ( 1f + heightDeltaPercentage );
	}
	
	void OnGUIDown ( Touch touch ) {
		if ( ! button.Disabled ) {
			button.StopAnimation();
			button.Depth = -50f;
			button.AnimateTo( outPulseSpeed, "Scale", pulseScale, "easing", outEasingType );
			button.StartAnimation( Ani.Animate.OneShot );
		}
	}
	
	/// <summary>
	/// The button's ResetToDefault sends this message; unlike OnGUIUp, it restores the button even
	/// while it is disabled.
	/// </summary>
	void OnButtonResetToDefault () {
		button.StopAnimation();
		button.Depth = normalDepth;
		button.AnimateTo( inPulseSpeed, "Scale", normalScale, "easing", inEasingType );
		button.StartAnimation( Ani.Animate.OneShot );
	}
	
	void OnGUIUp ( Touch touch ) {
		if ( ! button.Disabled ) {
			button.StopAnimation();
			button.Depth = normalDepth;
			button.AnimateTo( inPulseSpeed, "Scale", normalScale, "easing", inEasingType );
			button.StartAnimation( Ani.Animate.OneShot );
		}	
	}
}
