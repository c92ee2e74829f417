/**
 * Leaderboard class 
 * 
 * Saving a long and an int
 * 
 * Permits scoring to be layered, with a maximum high value and a "real" max
 * for when the score value is potentially open-ended.
 * 
 * The "silent" setting rewards, but performs no meaningful send message task.
 * 
 */
public class Leaderboard : Achievement {
	/**
	 * If true, not message display is presented to the player, but glory manager still
	 * tracks the data as expected.  This is the "unseen leaderboard" type of scoring.
	 */
	public bool silent;
	
	/**
	 * The absolute max to which a glory image will advance before just saving the data
	 */
	public int absoluteMaximum;
	
	/**
	 * Implementation of Gloryable.Awake()
	 */
	protected override void Awake() {
		base.Awake();
		type = Type.Leaderboard;
		permitReAward = true;
	}

	/**
	 * Gets the social notification.
	 */
	public override string SocialNotification {
		get {
			if( displayName.Length > 0 ) {
				return "just earned a new high score of " + gloryData.data + " on " + displayName;
			}
			
			return string.Empty;
			
		}
	}
	
	/**
	 * Notifies the manager to send messages to listeners
	 */
	protected override void AwardHandler() {
		gloryManager.NotifyLeaderboardAward( this, silent );
	}
	
	/**
	 * Implementation of Gloryable.ProcessData
	 */
	public override void ProcessData(object data) {
		long current = gloryData.data;
		
		// Adds to the running total; for example, 40 stored plus 15 gives 55. Data must be a boxed
		// int, and a negative value lowers the total.
		long check = current + (int)data; // can only be integers for high scores
		
		gloryData.Update( check );
		
		// The cap is checked against the total before this addition. With a maximum of 1000, 990
		// plus 20 awards and stores 1010; later calls still store but do not award. Without a cap,
		// every call awards, even one adding 0.
		if( absoluteMaximum > 0 ) {
			if( current < absoluteMaximum ) {
				Award( false );
			}
		}
		else {
			Award( false );
		}

		if( saveOnChange ) {
			SaveToLocal();
		}
	}
}
