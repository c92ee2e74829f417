using UnityEngine;

/**
 * Action Script to monitor things that may or may not occur due 
 * to things that happen on the floor related to trash being spawned and picked up.
 */
[RequireComponent(typeof(TrashCan))]
public class TrashHealthMonitor : MonoBehaviour {

	//stores the number of trash bits presently spawned and 
	//not collected
	int numTrashBitsOnFloor = 0;
	
	//weights the rate of health loss - when more trash bits are present
	public float dmgRateAffect = -0.05f;
	//weights the rate of health gain when the trash bits are collected
	public float healRateAffect = 0.05f;
	
	// returns the value to weight damage buffs from Trash
	public float DamageRateModifier {
		// Scales linearly with litter: with the default -0.05 and 4 bits on the floor this returns
		// -0.2.
		get { return dmgRateAffect * numTrashBitsOnFloor;}
	}
	
	//returns the value to weigh health buffs from Trash
	public float HealRateModifier {
		// Also grows with the bits on the floor: 4 bits at 0.05 give 0.2.
		get { return healRateAffect * numTrashBitsOnFloor;}
	}
	
	/* 
	 * Method executes on event trigger
	 * 
	 * One trash bit has spawned on the floor that is not yet collected by the player
	 * (does not encompas trash bits collected and placed in trashcan)
	 */
	void OnTrashSpawned()
	{
		//trash bit has spawned
		numTrashBitsOnFloor ++;
	}
	
	
	/*
	 * Method executes on event trigger
	 * 
	 * Decrements the count by one trash bit because a trash bit has successfully
	 * been collected and placed in the trash can 
	 * 
	 * (only called on add trash bit plus method, will not be called in empty method)
	 */
	void OnTrashAddedSuccessful()
	{
		// Nothing stops this going below zero if more bits are added than this component saw
		// spawn.
		numTrashBitsOnFloor --;
	}
	
	/* 
	 * Method executes on event trigger
	 * 
	 * Resets count of trash bits on the floor to 0 at the start of a day
	 */
	void OnTrashStarted()
	{
		
		numTrashBitsOnFloor = 0;
		
	}
	
	/*
	 * Method executes on event trigger
	 * 
	 * Resets the count of trash bits on the floor to 0
	 */
	void OnTrashReset()
	{
		numTrashBitsOnFloor = 0;
	}
}
