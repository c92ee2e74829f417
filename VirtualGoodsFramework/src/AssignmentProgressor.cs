/*
 * Base for components that report an assignment's progress as PercentComplete.
 */
using UnityEngine;

public abstract class AssignmentProgressor : MonoBehaviour
{
	public abstract float PercentComplete
	{
		get;
	}
}
