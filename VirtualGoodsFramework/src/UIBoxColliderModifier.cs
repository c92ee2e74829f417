/*
 * Every frame copies the inspector size and center onto this object's BoxCollider, looking the
 * collider up until one exists.
 */
using UnityEngine;

public class UIBoxColliderModifier : MonoBehaviour {

	//
	// Inspector variables
	//
	public Vector3 size;
	public Vector3 center;
	
	private BoxCollider box;

	private void Update() {
		if (box == null) {
			box = GetComponent(typeof(BoxCollider)) as BoxCollider;
		}
		
		if (box != null) {
			box.size = size;
			box.center = center;
		}
	}	
}
