/*
 * At Awake, reparents childBone under parentBone with the given local position and rotation. The
 * component then stays enabled only if a maintain flag is set, so that LateUpdate keeps
 * overwriting those local offsets after animation.
 */
using UnityEngine;

public class BoneAffixer : MonoBehaviour {
	
	public Transform parentBone;
	public Transform childBone;

	public bool maintainPosition;
	public Vector3 childPosition = Vector3.zero;
	
	public bool maintainEulerAngles;
	public Vector3 childEulerAngles = Vector3.zero;

	private void Awake() {
		if (enabled) {
			if (parentBone && childBone) {
				childBone.parent = parentBone;
				childBone.localPosition = childPosition;
				childBone.localEulerAngles = childEulerAngles;
			}
		}
		enabled = (maintainPosition || maintainEulerAngles);
	}
	
	private void LateUpdate() {
		if (maintainPosition) {
			childBone.localPosition = childPosition;
		}
		if (maintainEulerAngles) {
			childBone.localEulerAngles = childEulerAngles;
		}
	}
	
}
