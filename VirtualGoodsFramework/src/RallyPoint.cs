/*
 * Tags its position with a ForEnum value, Disabled by default, and draws gizmo as an editor icon
 * when it is non-empty.
 */
using UnityEngine;

public class RallyPoint : MonoBehaviour
{
	public string gizmo;
	public ForEnum forWhat = ForEnum.Disabled;

	void OnDrawGizmos ()
	{
		if (gizmo.Length > 0)
		{
			Gizmos.DrawIcon(transform.position, gizmo);
		}
	}

	public enum ForEnum
	{
		Disabled,
		Nurse,
		Doctor,
		Other
	}
}
