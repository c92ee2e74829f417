using UnityEngine;

/// <summary>
/// Removes its GameObject as soon as it wakes.
/// </summary>
public class AndroidGameObjectDestroy : MonoBehaviour {

	// Use this for initialization
	void Awake () { 
		this.enabled = false;
		Destroy(gameObject);
	}

}
