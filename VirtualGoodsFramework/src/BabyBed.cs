using UnityEngine;

/// <summary>
/// Class to manage the logic of a baby bed where new patients are spawned.
/// </summary>
public class BabyBed : PhysicalObject
{
	
	private Baby baby;							// the resident baby
	private Patient mommy;						// the mommy tending the baby
	
	public BabyBed()
	{
	}
	
	/// <summary>
	/// Handles the message from Unity that the object is interacted with.
	/// </summary>
	protected override void ObjectInteracted ( GameObject who )
	{
		// if we have a baby, play the baby's voice based on the mommy's state
		if( baby != null )
		{
			// Assumes the mommy is set whenever a baby is present; a baby without a mommy would
			// throw here.
			if( mommy.State == Patient.StateEnum.Recovering )
			{
				baby.cry.Play (); // mommy is a bit sad...
			}
			else if( mommy.State == Patient.StateEnum.Healed )
			{
				baby.laugh.Play(); // mommy is ok...
			}
		}
	}
	
	/// <summary>
	/// Is this bed empty?
	/// </summary>
	public bool IsEmtpy
	{
		// Emptiness depends only on the baby; a leftover mommy does not make the bed occupied.
		get { return baby == null; }
	}
	
	/// <summary>
	/// Gets or sets the mommy of the baby in the bed.
	/// </summary>
	public Patient Mommy
	{
		get { return mommy; }
		set { mommy = value; }
	}
	
	/// <summary>
	/// Gets or sets the baby.
	/// </summary>
	public Baby Baby 
	{
		get { return baby; }
		set { baby = value; }
	}
	
	/// <summary>
	/// Clear this out when the mommy has be healed and is discharged.
	/// </summary>
	public void Clear()
	{
		// Requires a baby; calling this on an empty bed throws.
		Destroy( baby.gameObject );
		baby = null;
		mommy = null;
	}
}
