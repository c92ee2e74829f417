/*
 * Pulses the object's scale while running, timing each half with a wait based on
 * Time.realtimeSinceStartup, not scaled game time. Go does nothing while a pulse is already
 * running; Stop clears the flag that keeps the loop going.
 */
using System.Collections;
using UnityEngine;

public class PulsateSprite : MonoBehaviour
{
	bool pulsating;
	float timer;
	float lastRealTime;

	float halfPeriod = 0.25f;

	private System.Collections.IEnumerator Wait(float seconds)
	{
		timer = seconds;
		lastRealTime = Time.realtimeSinceStartup;
		while (timer > 0) 
		{
			// Subtracts real elapsed time each frame, so the wait ends on the first frame after
			// the given seconds pass, even when timeScale is 0.
			timer -= Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
			yield return null;
		}
	}

	public void Go()
	{
		if ( !pulsating ) StartCoroutine( _Go() );
	}

	private System.Collections.IEnumerator _Go()
	{
		pulsating = true;
		while( pulsating )
		{
			// Alternates between 1.15 and 0.85 scale every halfPeriod seconds, a full cycle of 0.5s.
			AnimateScale.Do( gameObject, EZAnimation.ANIM_MODE.To, Vector3.one*1.15f, EZAnimation.linear, halfPeriod, 0f, null, null );
			yield return StartCoroutine( Wait(halfPeriod) );

			AnimateScale.Do( gameObject, EZAnimation.ANIM_MODE.To, Vector3.one*0.85f, EZAnimation.linear, halfPeriod, 0f, null, null );
			yield return StartCoroutine( Wait(halfPeriod) );
		}
	}
	
	public void Stop()
	{
		pulsating = false;
		StopCoroutine( "_Go" );
	}
}
