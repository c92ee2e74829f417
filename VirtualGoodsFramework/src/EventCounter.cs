using UnityEngine;
 
public class EventCounter : MonoBehaviour 
{
	/// <summary>
	/// Plain holder with no logic of its own; other components read and write it.
	/// </summary>
	public int counter;		// generic counter for events
}
