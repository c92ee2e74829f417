/*
 * Shows a badge image and label with the PlayHaven badge text, polled once a second from the
 * manager. Both stay hidden when there is no manager, or when the badge is empty or "0".
 */
using UnityEngine;

public class PlayHavenBadge : MonoBehaviour 
{
	public PackedSprite 	badgeImage;
	public SpriteText 		label;
	
	private PlayHavenManager playHaven;
	
	private void Start()
	{
		playHaven = PlayHavenManager.instance;
		
		badgeImage.Hide(true);
		label.Hide(true);
		
		if (playHaven != null)
		{
			InvokeRepeating("PollForBadge", 0.0f, 1.0f);		
		}
	}
	
	private void PollForBadge()
	{
		string badge = playHaven.Badge;
		if (badge.Length > 0 && badge != "0")
		{
			badgeImage.Hide(false);
			label.Hide(false);
			label.Text = badge;
		} 
		else
		{
			badgeImage.Hide(true);
			label.Hide(true);
		}
	}
	
}
