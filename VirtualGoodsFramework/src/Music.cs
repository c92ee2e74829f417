/*
 * Plays the music AudioSource at the volume saved under "volume-music". Awake schedules it after
 * delayToStart when autoPlay is set and MediaPlayerBinding.isPlaying() returns false. Fades and
 * dips are coroutines that ramp audio.volume with Mathf.Lerp over elapsed Time.time. A fade runs
 * between zero and originalVolume. A dip lowers the current volume to a fraction of itself, holds
 * it there, then ramps it back.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Music: MonoBehaviour 
{
	public bool autoPlay = true;
	public float delayToStart = 0.0f;	
	
	private float originalVolume;
	/// <summary>
	/// This is true for the whole of a dip, so Dip calls made while one runs are ignored and do not
	/// stack.
	/// </summary>
	private bool isDipping;
	
	void Awake()
	{
		float settingsVolume = PlayerPrefs.GetFloat("volume-music", Def.DEFAULT_MUSIC_VOLUME);
		audio.volume = settingsVolume;
		
		originalVolume = audio.volume;
		if (autoPlay && !MediaPlayerBinding.isPlaying()) {
			Invoke("Play", delayToStart);
		}
	}
	
	
	public bool IsPlaying
	{
		get {return audio.isPlaying; }
	}
	
	public void Play()
	{
		audio.Play();
	}
	
	public void Stop()
	{
		audio.Stop();
	}
	
	public void FadeAway(float seconds)
	{
		StartCoroutine(_FadeAway(seconds));
	}
	
	IEnumerator _FadeAway(float seconds)
	{
		float startTime = Time.time;
		float currTime = 0.0f;
		
		while (audio.volume > 0)
		{	
			// The fade starts from originalVolume, not the current volume. For example, with
			// seconds 2 and originalVolume 0.8, the volume is 0.4 after one second. Lerp clamps at
			// 1, so the volume hits 0 and the loop ends.
			currTime = (Time.time - startTime) / seconds;
			audio.volume = Mathf.Lerp(originalVolume, 0.0f, currTime);
			yield return null;
		}
		
		audio.Stop();
		audio.volume = originalVolume;
	}
	
	public void FadeIn(float seconds)
	{
		StartCoroutine(_FadeIn(seconds));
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
	
	public void Dip(float fallDuration, float fallVolumePercent, float lengthToHold, float riseDuration)
	{
		if (!isDipping) StartCoroutine(_Dip(fallDuration, fallVolumePercent, lengthToHold, riseDuration));
	}
	
	IEnumerator _Dip(float fallDuration, float fallVolumePercent, float lengthToHold, float riseDuration)
	{	
		isDipping = true;
		
		float startTime = Time.time;
		float currTime = 0.0f;
		
		float volume = audio.volume;
		// For example, a volume of 0.8 and fallVolumePercent of 0.5 give 0.4. The loop ends once
		// Lerp's clamped result equals that target.
		float targetVolume = volume * fallVolumePercent;
		
		while (audio.volume > targetVolume)
		{	
			currTime = (Time.time - startTime) / fallDuration;
			audio.volume = Mathf.Lerp(volume, targetVolume, currTime);
			yield return null;
		}
		
		yield return new WaitForSeconds(lengthToHold);
		
		startTime = Time.time;
		currTime = 0.0f;
		
		// The ends swap: the rise runs from wherever the fall stopped back up to the volume before
		// the dip.
		targetVolume = volume;
		volume = audio.volume;
		
		while (audio.volume < targetVolume)
		{	
			currTime = (Time.time - startTime) / riseDuration;
			audio.volume = Mathf.Lerp(volume, targetVolume, currTime);
			yield return null;
		}
		
		isDipping = false;
	}
}
