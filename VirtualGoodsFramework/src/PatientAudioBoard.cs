/*
 * Exposes a patient's AudioSource as a field and adds no behaviour of its own.
 */
using UnityEngine;

public class PatientAudioBoard : MonoBehaviour {

	public AudioSource audioSource;
}
