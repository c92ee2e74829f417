/*
 * Loops the patient's audio once seated in a chair and stops it when healing starts.
 */
using UnityEngine;

public class PatientNarcolepsy : MonoBehaviour {
	
	public AudioSource audioSource;
	
	void OnPatientSeatedInChair(Patient patient)
	{
		audioSource.loop = true; 
		audioSource.Play();
	}
	
	void OnPatientHealingStarted(Patient patient)
	{
		audioSource.Stop();
	}
}
