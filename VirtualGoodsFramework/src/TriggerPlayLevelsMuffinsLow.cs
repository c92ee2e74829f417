using UnityEngine;

[RequireComponent(typeof(PlayHavenContentRequester))]
public class TriggerPlayLevelsMuffinsLow : MonoBehaviour 
{
	public int	minLevel;			// minimum level needed for this trigger
	public int	maxLevel = 100;		// max level for this trigger
	public int	threshold = 100;	// no trigger if more then count number of muffins 
	public float odds = 0.2f;		// chance 0-1 this will trigger on levelup
	
	private PlayHavenContentRequester requester;
	
	private void Awake()
	{
		requester = GetComponent<PlayHavenContentRequester>();
		// Static event: without the matching unsubscribe in OnDestroy a destroyed trigger would
		// stay subscribed and still get level-up calls.
		GameManager.OnLeveledUp += HandleGameManagerOnLeveledUp; 
	}

	private void OnDestroy()
	{
		GameManager.OnLeveledUp -= HandleGameManagerOnLeveledUp;
	}
	
  private void HandleGameManagerOnLeveledUp (int value)
	{	// someone leveled up!
		// All four must hold; odds 0.2 fires on about one level-up in five, and the level range is
		// inclusive at both ends.
		if (Random.value <= odds && 
			value >= minLevel && 
			value <= maxLevel && 
			GameManager.instance.Muffins <= threshold)
		{	// time to send in the ads!
			requester.Request();
		}
	}
}
