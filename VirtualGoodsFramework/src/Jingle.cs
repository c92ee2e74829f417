/*
 * Briefly ducks the scene's music for this object's own sound. It fades out the Music-tagged
 * object's music, plays this object's AudioSource, waits two seconds after the sound ends, fades
 * the music back in and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Jingle : MonoBehaviour
{
	public float playDelay;
	
	private Music music;
	
	void Awake()
	{
		GameObject go = GameObject.FindGameObjectWithTag ("Music");
		if(go)
		{
			music = go.GetComponent<Music>();
		}
		
		FadeOutMusic();
	}
	
	void FadeOutMusic() 
	{
		if(music != null)
		{
			music.FadeAway(.5f);
		}
		// The music's half-second fade-out is included in the delay, so playback starts after the
		// fade plus playDelay.
		StartCoroutine(PlayAndMonitorSelf(.5f + playDelay));
	}
	
	IEnumerator PlayAndMonitorSelf(float delay) 
	{
		yield return new WaitForSeconds(delay);
		audio.Play();
		while(audio.isPlaying) {
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		FadeInMusicAndDestroySelf(1f);
	}
	
	void FadeInMusicAndDestroySelf(float delay) 
	{
		if(music != null)
		{
			music.FadeIn(1);
		}
		Destroy(gameObject, delay);
	}
}
