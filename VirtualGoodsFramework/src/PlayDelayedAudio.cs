/*
 * Plays the required AudioSource delay seconds after Awake, through Invoke on Play.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayDelayedAudio : MonoBehaviour
{
	public float delay = 0f;
		
	private void Awake()
	{
		Invoke("Play", delay);
	}

	private void Play()
	{
		audio.Play();
	}
}
