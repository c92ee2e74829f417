/*
 * Holds only a launch delay value; nothing here reads it.
 */
using UnityEngine;

public class MagazineOF : MonoBehaviour {
	
	public float launchOFDelay = 0.5f;
	
}
