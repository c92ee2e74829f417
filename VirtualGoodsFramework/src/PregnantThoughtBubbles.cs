/*
 * Cycles random thought-bubble animations over a bed's patient. ShowBubble and HideBubble
 * reschedule each other: an animation from 2 to 6 shows for timeToShowCurrent seconds, then the
 * bubble hides for delayToShowNext seconds. Curing the patient stops the cycle and shows animation
 * 0 or 1. A cure given to any bed hides the bubble, since the handler does not check which bed it
 * was.
 */
using UnityEngine;

public class PregnantThoughtBubbles : MonoBehaviour 
{	
	public PackedSprite sprite;	
	
	public float initialDelayToShow = 1.5f;
	
	public float timeToShowCurrent = 3;
	
	public float delayToShowNext = 5;

	private void OnDisable()
	{
		Bed.OnBedGivenCure -= HandleBedOnBedGivenCure;
	}
	
	private void OnPatientPlacedInBed(Patient patient)
	{
		Invoke("ShowBubble",initialDelayToShow);
		// Keeps a single subscription across placements; OnDisable removes it.
		Bed.OnBedGivenCure -= HandleBedOnBedGivenCure;
		Bed.OnBedGivenCure += HandleBedOnBedGivenCure;
	}
	
	private void OnPatientGivenCure(Patient patient)
	{
		CancelInvoke("HideBubble");
		CancelInvoke("ShowBubble");
		sprite.PlayAnim(Random.Range(0,2));
		sprite.renderer.enabled = true;
	}
	
	private void HandleBedOnBedGivenCure(Bed bed)
	{
		CancelInvoke("HideBubble");
		CancelInvoke("ShowBubble");
		sprite.renderer.enabled = false;
	}
	
	private void HideBubble()
	{
		sprite.renderer.enabled = false;
		Invoke("ShowBubble",delayToShowNext);
	}
	
	private void ShowBubble()
	{
		sprite.renderer.enabled = true;
		sprite.PlayAnim(Random.Range(2,7));
		Invoke("HideBubble",timeToShowCurrent);
	}
}
