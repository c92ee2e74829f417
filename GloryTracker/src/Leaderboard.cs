using System;
using GloryTracker;
using UnityEngine;

/// <summary>
/// A rolling counter Leaderboard. Very similar to AchievementCounter, except it does not have an award state.
/// Also, if the rolling counter's total isn't greater than absoluteMaximum, calls to the Gamecenter.
/// </summary>
public class Leaderboard : Achievement 
{
	/// <summary>
	/// If true, attempts to submit the results to an external API (such as Google Play) will have no visual
	/// representation (that is, will be silent.)
	/// </summary>
	public bool silent = false;
	
	/// <summary>
	/// The absolute maximum value this rolling score can be worth. If specified, the event will not fire until
	/// this maximum is reached, thus still counting up, but the event not firing.
	/// Useful if this score is used in conjunction with a more specific cap. For example, more than 8 jumps earns no more
	/// points, thus the points won't go any higher. But once the total number of points you've gotten = 2, use it as a leaderboard
	/// entry for "total number of points gotten" Setting absoluteMaximum to 8 avoids you calling the leaderboard API to submit the results
	/// when you're just hovering at 8 forever.
	/// </summary>
	public int absoluteMaximum = 0;
	
	protected override void Awake ()
	{
		base.Awake();
		// Set after base.Awake so it replaces the Achievement type.
		type = Type.Leaderboard;
		//Leaderboards principally have permitReAward set to true
		permitReAward = true;
	}
	
	public override string SocialNotification
	{ 
		get
		{
			if(displayName.Length > 0)
				return "just earned a new high score of "+gloryData.data+" on "+displayName;
			else
				return string.Empty;
		}
	}
	
	protected override void AwardHandler()
	{
		//notify manager that an achievement has been awarded so they can do whatever (report to gamecenter, etc.)
		gloryManager.NotifyLeaderboardAward(this, silent);
	}
	
	/// <summary>
	/// The boxed value must be an int. Negative values lower the total.
	/// </summary>
	public override void ProcessData (object data)
	{
		// The overal "rolling" value of this item
		long nextData = gloryData.data;
		// Kept because the maximum test below uses the total from before this call.
		long previousData = nextData;
		
		// the passed data is always a value to be added to the rolling total
		nextData += (int)data;
		
		// update the value and save it
		gloryData.Update(nextData);
		
		// if the absolute maximum is higher than the previous value, the static value has not reached it's maximum and we can
		// still award it. if the absolute maximum value is 0 (not set) it is safe to call award with each update.
		if(absoluteMaximum > 0)
		{
			// Award depends on the total before this addition. Example: with maximum 8, a total of
			// 7 plus 2 gives 9 and awards. The next call sees 9, so it stores the new total
			// without awarding.
			if(previousData < absoluteMaximum)
				Award(false);
		}
		else
			Award(false);
		
		if(saveOnChange)
			SaveToLocal();
	}
}
