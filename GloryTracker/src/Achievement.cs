using System;
using System.Collections;
using System.Collections.Generic;
using GloryTracker;
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// Various implementations of Achievements. See the inline documentation for each type to
/// understand how to use the different kinds of Achievements.
/// </summary>
public class Achievement : Glory 
{
	protected GloryData gloryData;
	
	protected override void Awake ()
	{
		base.Awake();
		// Set after base.Awake so it replaces whatever the base assigned. Subclasses set their own
		// type after this in turn.
		type = Type.Achievement;
		gloryData = new GloryData();
		gloryData.id = id;
	}
	
	public override long Value {
		get {
			// Returns 0 until Awake has created the record.
			if(gloryData != null)
				return gloryData.data;
			else
				return 0;
		}
	}
	
	public override string SocialNotification
	{ 
		get
		{
			if(displayName.Length > 0)
				return "was just awarded the achievement "+displayName;
			else
				return string.Empty;
		}
	}
	
	public override object GetData ()
	{
		return gloryData.data;
	}
	
	protected override void AwardHandler ()
	{
		//notify manager that an achievement is being awarded so they can do whatever (report to gamecenter, etc.)
		gloryManager.NotifyAchiementAward(this);
	}

	public override void ProcessData (object data)
	{
		// Data is always ignored for simple achievements. Only it's already awarded state is checked 
		// prior to calling this method so this always means the first time it was called - 
		// therefore the achievement is awarded and saved.
		gloryData.Update(-1);
		gloryData.Award();
		Award(true);
		
		if(saveOnChange)
			SaveToLocal();
	}
	
	public override string Pack ()
	{
		return gloryData.Encode();
	}
	
	public override void Unpack (string data)
	{
		// Decode assigns fields before checking hashes, so on failure the record may already hold
		// the rejected values. The exception stops loading from going further.
		if(gloryData.Decode(data))
		{
			IsAwarded = gloryData.awarded;
		}
		else
			throw new Exception("corrupted achievement data: "+id);
	}
}

/// <summary>
/// A counter Achievement that stores the incremented value of an achievement.
/// Add the event "ValueChange" from whatever script makes the increment and call it each time
/// appropriate (for example, at the end of each level, or when a player eats a pea) to update
/// the achievement's value.
/// </summary>
public class AchievementCounter : Achievement 
{
	protected long valueCount;
	
	public override void ProcessData (object data)
	{
		// The boxed value must be an int; a boxed long or null throws when unboxed.
		valueCount += (int)data;
		gloryData.Update(valueCount);

		if(saveOnChange)
			SaveToLocal();		
	}
	
	public override void Unpack (string data)
	{
		base.Unpack(data);
		// Resume counting from the saved total. Otherwise the next increment would start from 0
		// and the next save would overwrite the stored count.
		valueCount = gloryData.data;
	}
}

/// <summary>
/// A counter Achievement that stores the incremented value of an achievement and automatically awards itself once the counter
/// matches a target value. Like AchievementCounter, hook the ValueChange event to a script that increments a value.
/// </summary>
public class AchievementCounterToAward : AchievementCounter 
{
	public int targetValue;
	
	public override void ProcessData (object data)
	{
		valueCount += (int)data;
		gloryData.Update(valueCount);
		
		// >= so overshooting still awards. With target 10, a count of 8 plus 5 reaches 13 and
		// awards.
		if(valueCount >= targetValue)
		{
			gloryData.Award();
			Award(true);
		}
		
		if(saveOnChange)
			SaveToLocal();		
	}
}

/// <summary>
/// An Achievement with multiple flags, each of which indicates whether a particular aspect of the achievement has been earned.
/// This could be used for achievements like Collector, where you must collect 2 different things to achieve it.
/// The Award() function in this class accepts an index, where the index indicates the "flag" being triggered - and when they have all
/// been triggered (states: true, true, false, true) the entire achievement will be awarded.
/// 
/// Thus, to setup an achievement like Collector, where you must collect a diamond and a strange new dinosaur coin, you would setup a MultiFlag achievement with
/// numFlags = 2 and the "ValueChange" event hooked to a script that "Awards" it (passing it an int).
/// When the player collected the strange new dinosaur coin, your script would call Award(0) (passing it an index of 0 since it is the first
/// item to be collected) which triggers the first flag and saves it to memory. When they collect the Diamond, you would call
/// Award(1) since it is the second item to be collected. This makes the achievement array state: [true, true] - thus
/// awarding the Achievement.
/// </summary>
public class AchievementMultiFlagged : Glory 
{
	public int numFlags;
	protected MultiFlaggedGloryData gloryData;

	protected override void Awake ()
	{
		base.Awake();
		type = Type.Achievement;
		gloryData = new MultiFlaggedGloryData();
		gloryData.id = id;
	}
	
	public override long Value {
		get {
			if(gloryData != null)
				return gloryData.data;
			else
				return 0;
		}
	}
	
	protected override void AwardHandler ()
	{
		//notify manager that an achievement is being awarded so they can do whatever (report to gamecenter, etc.)
		gloryManager.NotifyAchiementAward(this);
	}
	
	public override void ProcessData (object data)
	{
		// The data is the index of the flag being triggered
		int index = (int)data;
		
		gloryData.Award(index);
		
		//Get current array
		long flagsAwarded = gloryData.flaggedAwarded;
		bool allTrue = true;
		
		//check to see if they're all true and if they are, we can award.
		for (int i = 0; i < numFlags; i++) 
		{
			// Checks bits 0 to numFlags-1 of the low 32 bits. Example: with numFlags 3 and flags
			// 0b101 the loop stops at bit 1 and nothing is awarded. With numFlags 0 the loop never
			// runs, so the first call awards.
			if ((((uint)flagsAwarded >> i ) & 1) == 0) 
			{
				allTrue = false;
				break;
			}
		}
		
		if(allTrue)
		{
			gloryData.Award();
			Award(true);
		}
		
		if(saveOnChange)
			SaveToLocal();
	}
	
	public override string SocialNotification
	{ 
		get
		{
			if(displayName.Length > 0)
				return "was just awarded the achievement "+displayName;
			else
				return string.Empty;
		}
	}
	
	public override string Pack ()
	{
		return gloryData.Encode();
	}
	
	public override void Unpack (string data)
	{
		if(gloryData.Decode(data))
		{
			IsAwarded = gloryData.awarded;
		}
		else
			throw new Exception("corrupted achievement data: "+id);
	}
}

/// <summary>
/// An Achievement which has multiple tiers of Achievement to earn as a player increments an associated value, such as
/// earning achievements for 10 cans of peas, 50 cans of peas, 100 cans of peas, etc.
/// </summary>
public class AchievementTiered : Glory 
{
	public TieredAchievementData[] achievements;
	
	protected int valueCount;
	protected TieredGloryData gloryData;
	protected SortedList<int, TieredAchievementData> sortedByTarget;
	
	private int awardIndex;
	
	protected override void Awake()
	{
		base.Awake();
		
		type = Type.Achievement;
		gloryData = new TieredGloryData();
		gloryData.id = id;
		
		sortedByTarget = new SortedList<int, TieredAchievementData>(achievements.Length);
		
		//sort achievements by target (ascending) so we can easily find the nearest value
		foreach(TieredAchievementData achieve in achievements)
		{
			// SortedList.Add throws on a duplicate key, so two tiers with the same target make
			// Awake fail. The achievements array must also be non-null here.
			sortedByTarget.Add(achieve.target, achieve);
		}
	}
	
	public override long Value {
		get {
			if(gloryData != null)
				return gloryData.data;
			else
				return 0;
		}
	}
	
	public override void ResetGlory ()
	{
		// The running count lives outside the record, so it is cleared here too; otherwise it
		// would carry on from the old total.
		valueCount = 0;
		base.ResetGlory();
	}
	
	protected override void AwardHandler ()
	{
		//notify manager that an achievement is being awarded so they can do whatever (report to gamecenter, etc.)
		gloryManager.NotifyAchiementAward(this);
	}
	
	public override void ProcessData (object data)
	{
		// Value count is always incremented in ValueCount mode.
		valueCount += (int)data;
		gloryData.Update(valueCount);
		
		TieredAchievementData tier = null;
		bool awarded = false;
			
		// Cycle through the tiers (works in reverse, since SortedList sorts ascending)
		// find the appropriate one to award (if there is one) and break out of the loop.
		for(int i = sortedByTarget.Count - 1; i >= 0; i--)
		{
			tier = sortedByTarget.Values[i];
			
			if(valueCount >= tier.target)
			{
				// Tier bits are positions in the achievements array, not in target order. The loop
				// awards at most one tier per call: the highest target reached whose bit is still
				// clear. Example: with targets 10, 50 and 100, a jump from 0 to 60 awards the 50
				// tier, and the 10 tier is only awarded on a later call.
				if(((gloryData.tierAwarded >> Array.IndexOf(achievements, tier)) & 1) == 0) 
				{
					for(int j = 0; j < achievements.Length; j++)
					{
						if(achievements[j] == tier)
						{
							// Remembered for SocialNotification and AwardIndex. Until a tier is
							// awarded it stays 0 and refers to the first array entry.
							awardIndex = j;
							gloryData.Award(j);
							awarded = true;
							break;
						}
					}
					
					break;
				}
			}
		}

		if(tier != null)
		{
			if(awarded)
			{
				//Get current array
				long tiersAwarded = gloryData.tierAwarded;
				bool allTrue = true;
				
				//check to see if they're all true and if they are, we can award.
				for (int i = sortedByTarget.Count - 1; i >= 0; i--) 
				{
					if (((tiersAwarded >> i ) & 1) == 0) 
					{
						allTrue = false;
						break;
					}
				}
				
				// Called on every tier award. The argument says whether all the bits checked above
				// are set.
				Award(allTrue);
	
				// BroadcastMessage on award
				if(tier.messageToSendOnAward.Length > 0)
					gameObject.BroadcastMessage(tier.messageToSendOnAward, tier);
			}
		}
		
		if(saveOnChange)
			SaveToLocal();
	}
	
	public override string SocialNotification
	{ 
		get
		{
			if(achievements[awardIndex].displayName.Length > 0)
				return "was just awarded the achievement "+achievements[awardIndex].displayName;
			else
				return string.Empty;
		}
	}
	
	public int AwardIndex {
		get {
			return awardIndex;
		}
	}
	
	public override string Pack ()
	{
		return gloryData.Encode();
	}
	
	public override void Unpack (string data)
	{
		if(gloryData.Decode(data))
		{
			IsAwarded = gloryData.awarded;
			// The stored total is a long, while the running count is an int.
			valueCount = (int)gloryData.data;
		}
		else
		{
			Debug.LogError("corrupted achievement data: "+id);
			throw new Exception("corrupted achievement data: "+id);
		}
	}
}
