/*
 * At Awake, applies once whichever of world position, world Euler rotation and local scale are
 * flagged; unflagged values are left as they are.
 */
using UnityEngine;

public class UIInstaTransformer : MonoBehaviour {
	
	public bool setPosition = false;
	public Vector3 position;
	public bool setRotation = false;
	public Vector3 rotation;
	public bool setScale = false;
	public Vector3 scale;
	
	
	void Awake () {
		if (setPosition) {
			transform.position = position;
		}
		if (setRotation) {
			transform.eulerAngles = rotation;
		}
		if (setScale) {
			transform.localScale = scale;
		}
	}
	
}
