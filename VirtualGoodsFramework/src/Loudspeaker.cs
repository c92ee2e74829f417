using System;
using UnityEngine;

public class Loudspeaker : MonoBehaviour {

	public AudioClip[] clips;

	/// <summary>
	/// Ignored while a clip is playing; an index outside 0..Length-1 is ignored as well.
	/// </summary>
	public void Play(int clip){
		//check if it is already playing
		if(audio.isPlaying)
			return;

		if(clip < clips.Length && clip >= 0){
			audio.clip = clips[clip];
			audio.Play();
		}
	}

	public void PlayRandom(){
		//check is already playing
		if(audio.isPlaying)
			return;

		// With an empty clips array this indexes past the end and throws.
		audio.clip = clips[UnityEngine.Random.Range(0,clips.Length)];
		audio.Play();
	}
}
