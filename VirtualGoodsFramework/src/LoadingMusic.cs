/*
 * Plays the loading music at the volume saved under "volume-music", or Def.DEFAULT_MUSIC_VOLUME if
 * none is saved. Awake schedules Play after delayToStart, but only when the component is enabled,
 * autoPlay is set and MediaPlayerBinding.isPlaying() returns false. Play either starts at once or
 * fades in over fadeTime. Fades are coroutines that move audio.volume between zero and
 * originalVolume. Every public entry point except Stop does nothing while the component is
 * disabled.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LoadingMusic: MonoBehaviour 
{
	public bool autoPlay = true;
	public float delayToStart = 0.0f;	
	public float fadeTime = 1.0f;
	public bool fadeIn;
	
	/// <summary>
	/// This is captured after the saved setting is applied, so fades return to the user's chosen
	/// level and not the inspector value.
	/// </summary>
	private float originalVolume;
	
	void Awake()
	{
		float settingsVolume = PlayerPrefs.GetFloat("volume-music", Def.DEFAULT_MUSIC_VOLUME);
		audio.volume = settingsVolume;
		
		originalVolume = audio.volume;
		if (enabled && autoPlay && !MediaPlayerBinding.isPlaying()) {
			Invoke("Play", delayToStart);
		}
	}
	
	void Start()
	{
	}
	

	public bool IsPlaying
	{
		get {return audio.isPlaying; }
	}
	
	public void Play()
	{
		if (!enabled) return;
		
		if (fadeIn) FadeIn(fadeTime);
		else audio.Play();
	}
	
	public void Stop()
	{
		audio.Stop();
	}
	
	public void FadeAway(float seconds)
	{
		if (enabled) StartCoroutine(_FadeAway(seconds));
	}
	
	IEnumerator _FadeAway(float seconds)
	{
		float startTime = Time.time;
		float currTime = 0.0f;
		
		while (audio.volume > 0)
		{	
			// The fade starts from originalVolume, not the current volume. For example, with
			// seconds 2 and originalVolume 0.8, the volume is 0.4 after one second. Lerp clamps at
			// 1, so the volume reaches 0 and the loop ends.
			currTime = (Time.time - startTime) / seconds;
			audio.volume = Mathf.Lerp(originalVolume, 0.0f, currTime);
			yield return null;
		}
		
		audio.Stop();
		// Restoring the volume after stopping means the next Play is audible at the normal level.
		audio.volume = originalVolume;
	}
	
	public void FadeIn(float seconds)
	{
		if (enabled) StartCoroutine(_FadeIn(seconds));
	}
	
	IEnumerator _FadeIn(float seconds)
	{
		float startTime = Time.time;
		float currTime = 0.0f;
		
		audio.volume = 0;
		audio.Play();
		
		while (audio.volume < originalVolume)
		{	
			currTime = (Time.time - startTime) / seconds;
			audio.volume = Mathf.Lerp(0.0f, originalVolume, currTime);
			yield return null;
		}
		
		audio.volume = originalVolume;
	}
	
}
