/*
 * Handles a tap on a radio. It plays an optional sound, then, after the clip length plus delay,
 * runs HandleRadio. HandleRadio switches between the device media player and the game's music and
 * raises OnRadioHandledPre and OnRadioHandledPost around that switch.
 */
using UnityEngine;

public class Radio : MonoBehaviour 
{	
	public delegate void RadioEventHandler();
	public static event RadioEventHandler OnRadioHandledPre;
	public static event RadioEventHandler OnRadioHandledPost;
	
	private static MediaPlayerPlaylist playlist = null;
	public string[] playlistNames;
	
	public AudioSource audioSource;
	
	public bool launchIPod = true;
	
	public float delay = 0.5F;

	private void Awake()
	{
		Destroy(this.gameObject);
	}

	private void ObjectInteracted(GameObject go)
	{
		if (audioSource != null)
		{
			// With a sound set, a tap does nothing while the media player is already playing.
			if (!MediaPlayerBinding.isPlaying())
			{
				audioSource.Play();
				Invoke("HandleRadio",audioSource.clip.length+delay);
			}
		}
		else
		{
			Invoke("HandleRadio",delay);
		}
	}
	
	private void HandleRadio()
	{
		if (OnRadioHandledPre != null)
		{
			OnRadioHandledPre();
		}
		bool desiredPlaying = GameManager.IsMusicPlaying;
		bool isCurrentlyPlaying = MediaPlayerBinding.isPlaying();
		// With launchIPod set, a playing media player is stopped and game music fades in.
		// Otherwise, if music is wanted, the stored playlist starts, or the media picker opens
		// when there is none, and game music fades out.
		if (launchIPod)
		{
			if (isCurrentlyPlaying)
			{
				MediaPlayerBinding.stop();
				GameManager.FadeMusicIn();
			}
			else if (playlist != null && desiredPlaying)
			{
				MediaPlayerBinding.playPlaylist(playlist.playlistId);
				GameManager.FadeMusicOut();
			}
			else if (desiredPlaying)
			{
				MediaPlayerBinding.showMediaPicker();
				GameManager.FadeMusicOut();
			}
			else
			{
				GameManager.FadeMusicIn();
			}
		}
		else if (!isCurrentlyPlaying)
		{
			if (desiredPlaying)
			{
				GameManager.FadeMusicOut();
			}
			else
			{
				GameManager.FadeMusicIn();
			}
		}
		if (OnRadioHandledPost != null)
		{
			OnRadioHandledPost();
		}
	}
}
