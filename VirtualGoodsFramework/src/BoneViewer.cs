/*
 * While the object is selected in the editor, draws a sphere at rootBone and at each descendant,
 * joined to its parent by a line, by walking the hierarchy recursively through DrawBoneLine.
 */
using UnityEngine;

public class BoneViewer : MonoBehaviour {
	
	public Transform rootBone;
	public Color color = Color.white;
	private const float BONE_SIZE = 0.005f;
	
	private void OnDrawGizmosSelected() {
		Gizmos.color = color;
		if (rootBone) {
			Gizmos.DrawSphere(rootBone.position, BONE_SIZE);
			foreach (Transform child in rootBone) {
				DrawBoneLine(rootBone, child);
			}
		}
	}
	
	private void DrawBoneLine(Transform parent, Transform child) {
		Gizmos.DrawLine(parent.position, child.position);
		Gizmos.DrawSphere(child.position, BONE_SIZE);
		foreach (Transform grandChild in child) {
			DrawBoneLine(child, grandChild);
		}
	}
	
}
