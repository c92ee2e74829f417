/*
 * Starts the attached AudioSource once, delay seconds after Awake, through Invoke.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourcePlayDelay : MonoBehaviour {
	
	public float delay = 2;
	
	private void Awake() {
		Invoke("Play", delay);
	}
	
	private void Play() {
		audio.Play();
	}
	
}
