/*
 * Holds an inspector-assigned string array, which is null until it is set.
 */
using UnityEngine;

public class Data : MonoBehaviour {

	public string[] strings = null;
	
}
