using System;
using UnityEngine;

/// <summary>
/// Shows the countdown in the graveyard until the next visit's timer has expired.
/// </summary>
[RequireComponent(typeof(SpriteText))]
public class GraveyardTimer : MonoBehaviour 
{
	private float timer;			// timer for next item, this gets bumped up based if persisted time exists
	private SpriteText label;		// internal cached reference
	
	private void Awake()
	{
		// cache
		label = GetComponent<SpriteText>();
		
		// timer has expired?
		string timerStr = DataManager.instance.GetData( "graveyard" );
		if( timerStr.Length > 0 )
		{
			// use the time differential to setup our timer...
			double prev = Convert.ToInt64( timerStr ) / 10000000d;
			double now = DateTime.Now.ToFileTimeUtc() / 10000000d;
			
			// Seconds remaining of one hour since the stored visit. For example, a visit 600 s ago
			// gives 3000, shown as 50:00.
			timer = 3600f - (float) ( now - prev );
			
			if( timer >= 0f ) // off we go!!!
			{
	       		UpdateLabel();
				InvokeRepeating( "CountDown", 1f, 1f );
			}
			else
			{
				Destroy( gameObject ); // no longer needed, timer is off cycle
			}
		}
		else // never started, not needed
		{
			Destroy( gameObject );
		}
	}
	
	/// <summary>
	/// Timer tick handler.
	/// </summary>
	private void CountDown()
	{
		// One second is subtracted per tick, which matches the 1 s repeat rate set in Awake.
		--timer;
		
		if( timer >= 0f )
		{
			UpdateLabel();
		}
		else
		{
			Destroy( gameObject );
		}
	}
	
	/// <summary>
	/// Calculates a friendly mm:ss and sets it on the label.
	/// </summary>
	private void UpdateLabel()
	{
		int mins = (int) (timer / 60f);
		// For example, timer 125.7 gives mins 2 and secs 5, shown as "2:05".
		int secs = (int) (timer - ( 60f * mins ));
		
		string secsStr = ( secs < 10 ) ? "0" + secs : secs.ToString();
		
		label.Text = mins + ":" + secsStr;
	}
}
