/*
 * Forwards the path search result to the assigned pad; if no pad is set, the result is ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Seeker))]
public class PathPadValidator : MonoBehaviour 
{
	public PathingPad pad;
	
	//////////////////////////
	
	void PathComplete(Vector3[] path)
	{
		if (pad != null) {
			pad.PathComplete();
		}
	}
	
	void PathError(Vector3[] path)
	{
		if (pad != null) {
			pad.PathError();
		}
	}
}
