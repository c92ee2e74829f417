/*
 * Handles taps on a bed. If the bed is empty and a chair is selected, it broadcasts
 * ObjectInteracted and plays its sound. If the bed holds the egomaniac, it plays the pop animation
 * and sound, then turns on Update, which empties the bed once the animation ends. Any other case
 * falls to the base interaction.
 */
using UnityEngine;

[RequireComponent(typeof(Bed))]
public class InteractableWhackAManaicBedObject : InteractableBedObject 
{
	private AudioSource balloonPopAudio;
	private Bed 		bed;
	private Patient		egomaniac;
	private PackedSprite egomaniacSprite;
	
	protected override void Awake() 
	{
		base.Awake();
		
		bed = GetComponent(typeof(Bed)) as Bed;
		
		// Update stays off until a pop starts, because it reads egomaniacSprite, and that field is
		// only set in Interaction.
		enabled = false;
	}
	
	public AudioSource BalloonPopAudio { set { balloonPopAudio = value; } }
	
	protected override void Interaction() 
	{
		if (bed.IsEmpty && Chair.CurrentlySelectedChair != null)
		{
			gameObject.SendMessage("ObjectInteracted", gameObject, SendMessageOptions.DontRequireReceiver);
			if (audioSource)
			{
				audioSource.Play();
			}
		}
		else if (!bed.IsEmpty && bed.Occupant != null && bed.Occupant.id == "egomaniac")
		{
			egomaniac = bed.Occupant;
			egomaniacSprite = egomaniac.GetComponent(typeof(PackedSprite)) as PackedSprite;
			egomaniacSprite.PlayAnim("pop");
			if (balloonPopAudio != null)
			{
				balloonPopAudio.Play();
			}
			enabled = true;
		}
		else
		{
			base.Interaction();
			
		}
	}
	
	private void Update() 
	{
		if (!egomaniacSprite.IsAnimating())
		{
			egomaniac.Bed.MakeEmpty(true);
			enabled = false;
		}
	}
}
