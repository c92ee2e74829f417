/**
 * High score classlettype
 * 
 * Permits scoring to be layered, with a maximum high value and a "real" max
 * for when the score value is potentially open-ended.
 */
public class HighScore : Achievement {
	/**
	 * The absolute max to which a glory image will advance before just saving the data
	 */
	public int absoluteMaximum;
	
	/**
	 * Implementation of Gloryable.Awake()
	 */
	protected override void Awake() {
		base.Awake();
		
		type = Type.HighScore;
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
		gloryManager.NotifyHighScoreAward( this );
	}

	/**
	 * Implementation of Gloryable.ProcessData
	 */
	public override void ProcessData(object data) {
		// Data must be a boxed int. A boxed long or any other type throws InvalidCastException
		// when unboxed.
		int check = (int)data; // can only be integers for high scores
		
		long current = gloryData.data;
		if( check > current ) {
			gloryData.Update( check );
			
			// The cap is checked against the score stored before this update. With a maximum of
			// 1000 and 900 stored, 1200 is awarded and stored; a later 1500 is stored but not
			// awarded. A maximum of 0 or less means there is no cap.
			if( absoluteMaximum > 0 ) {
				if( current < absoluteMaximum ) {
					Award( false );
				}
			}
			else {
				Award( false );
			}
		}
		
		// Saves even when the score did not improve.
		if( saveOnChange ) {
			SaveToLocal();
		}
	}
}
