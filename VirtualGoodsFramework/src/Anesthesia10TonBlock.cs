using UnityEngine;

/// <summary>
/// Class that handles the 10 ton block drop from the top of the screen
/// when the Anesthesia machine is activated.
/// </summary>
public class Anesthesia10TonBlock : MonoBehaviour
{
	
	public Anesthesia10TonBlock()
	{
	}
	
	/// <summary>
	/// Have the 10 ton block join in on the fun...
	/// </summary>
	/// <param name='to'>
	/// Position to drop to.
	/// </param>
	public void Drop( Vector3 to )
	{
		// The block grows for 0.5 s, and the drop starts after that 0.5 s delay.
		AnimateScale.Do( gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.linear, 0.5f, 0f, null, null );
		// The drop runs 0.5 s to 1.0 s after the call; destruction comes at 2 s, leaving time for
		// the bounce to settle.
		AnimatePosition.Do( gameObject, EZAnimation.ANIM_MODE.To, to, EZAnimation.bounceOut, 1f, 0.5f, null, null );
		
		Destroy( gameObject, 2f );
	}
}
