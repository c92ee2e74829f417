/*
 * Every LateUpdate, after animation, resets the local position to a fixed value.
 */
using UnityEngine;

public class ClampLocalPosition : MonoBehaviour {
	
	Transform tform;
	
	public Vector3 position = Vector3.zero;  // local position
	
	
	void Awake () {
		tform = transform;
	}
	
	void LateUpdate () {
		tform.localPosition = position;
	}
	
}
