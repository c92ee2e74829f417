using System;
using GloryTracker;
using UnityEngine;

/// <summary>
/// A High Score glory that tracks and reports the best single score.
/// </summary>
public class HighScore : Achievement
{
	/// <summary>
	/// The highest possible value of this high score. Won't award until all possible points have been equalled.
	/// </summary>
	public int absoluteMaximum = 0;
	
	protected override void Awake ()
	{
		base.Awake();
		// Set after base.Awake so the Achievement type is replaced.
		type = Type.HighScore;
		//High scores principally have permitReAward set to true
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
		gloryManager.NotifyHighScoreAward(this);
	}

	public override void ProcessData(object data)
	{
		// Data is passed as an int - thus "high score" may be points earned in a game.
		// Check to see if the passed int is greater than the existing high score. If it's higher,
		// mark it as awarded in this iteration but not flagged as awarded.
		int highScore = (int)data;
		
		// fetch the current high score for comparison
		long existingHighScore = gloryData.data;
		
		// compare, update the stored high score if it's higher
		if(highScore > existingHighScore)
		{
			// Equal scores change nothing; only a strictly higher one is stored.
			gloryData.Update(highScore);
			
			// if the absolute high score is higher than the high score, we can't award it yet since they're still playing. if it's
			// 0 or lower (not set, or lower than it) safe to call award with each update.
			if(absoluteMaximum > 0)
			{
				// Awards only while the previous best was below the maximum. Example: with maximum
				// 1000 and best 900, a new 1000 awards. Once the best is 1000 or more, higher
				// scores are stored but not awarded.
				if(existingHighScore < absoluteMaximum)
					Award(false);
			}
			else
				Award(false);
		}
		
		if(saveOnChange)
			SaveToLocal();
	}
}
