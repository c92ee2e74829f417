using UnityEngine;

/// <summary>
/// Plays the 'cooked' sound once when healed.
/// </summary>
public class PatientChickenPox : MonoBehaviour {
	
	public AudioSource cookAudio;
	
	void OnPatientHealed()
	{
		// play 'cooked' audio when healed
		if (cookAudio && !cookAudio.isPlaying)
            cookAudio.Play();
	}
}
