/*
 * From Awake, keeps this GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
}
