/*
 * Plays the audio source on loop once the patient is healed.
 */
using UnityEngine;

public class PatientInsomnia : MonoBehaviour {

	public AudioSource audioSource;
	
	void OnPatientHealed(Patient patient)
	{
		audioSource.loop = true; 
		audioSource.Play();
	}
}
