/*
 * Plays animation 1 and its sound when the bed broadcasts that a patient was placed, and plays
 * animation 0 and stops the sound on discharge.
 */
using UnityEngine;

public class BedUpgradeBreathingMachine : MonoBehaviour {
	
	public AudioSource audioSource;
	
	private PackedSprite sprite;
	
	public float minPitchShift = 1.0f;	// minimum variation in `sound` pitch
	public float maxPitchShift = 1.0f;	// maximum variation in `sound` pitch
	
	void Awake () {
		sprite = GetComponent( typeof(PackedSprite) ) as PackedSprite;
		
		// Pitch is drawn once, between the two bounds; the equal 1.0 defaults give no variation.
		audioSource.pitch		= Random.Range(minPitchShift, maxPitchShift);
	}
	
	private void OnPatientPlacedInBedFromBed(Bed bed) {
		sprite.PlayAnim( 1);
		audioSource.Play();
	}
	
	private void OnPatientDischargedFromBed(Bed bed) {
		sprite.PlayAnim(0);
		audioSource.Stop();
	}
}
