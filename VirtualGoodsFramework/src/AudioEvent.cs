/*
 * Plays one-shot sound effects on the required AudioSource. The volume is scaled by EffectsVolume
 * from a DataManager found at Awake, and is full volume when there is none.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioEvent : MonoBehaviour {
	
	private DataManager dm;
	
	private void Awake() {
		dm = FindObjectOfType(typeof(DataManager)) as DataManager;
	}
	
	public void PlaySoundEffect(AudioClip clip) {
		float volume = 1f;
		if (dm) {
			volume *= dm.EffectsVolume;
		}
		audio.PlayOneShot(clip, volume);
	}

	public void PlaySoundEffect(AudioClip clip, float minPitch, float maxPitch) {
		float volume = 1f;
		if (dm) {
			volume *= dm.EffectsVolume;
		}
		// The random pitch stays on the source for later sounds.
		audio.pitch = Random.Range(minPitch, maxPitch);
		audio.PlayOneShot(clip, volume);		
	}
	
}
