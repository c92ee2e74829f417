/*
 * Holds the PathingPads for an object and picks the one nearest a point. When the object is
 * selected in the editor, it draws a line and a THRESHOLD-radius sphere to each pad.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisitableObject : MonoBehaviour
{
	private const float THRESHOLD = 5;
	public List<PathingPad> pathingPads;

	void OnDrawGizmosSelected ()
	{
		Gizmos.color = Color.yellow;
		foreach (PathingPad pad in pathingPads)
		{
			if (pad) {
				Gizmos.DrawLine(transform.position, pad.transform.position);
				Gizmos.DrawSphere(pad.transform.position, THRESHOLD);
			}
		}
	}

	/// <summary>
	/// A single pad is returned unchecked and an empty list gives null; with several pads,
	/// destroyed entries are skipped, and if all are gone, pathingPads[0] comes back.
	/// </summary>
	public PathingPad FindClosestPathPad (Vector3 anchor)
	{
		int count = pathingPads.Count;
		if (count == 1) {
			return pathingPads[0];
		}
		else if (count > 1) {
			float closestDistance = float.PositiveInfinity;
			float distance;
			PathingPad closestPad = pathingPads[0];
			foreach (PathingPad pad in pathingPads)
			{
				if (pad) {
					distance = Vector3.Distance(pad.transform.position, anchor);
					if (distance < closestDistance) {
						closestDistance = distance;
						closestPad = pad;
					}
				}
			}
			return closestPad;
		}
		return null;
	}
}
