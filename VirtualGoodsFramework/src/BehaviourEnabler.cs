/*
 * Keeps a subclass running only while its required MeshRenderer is visible and disabled is false.
 * Disable only sets the flag, so the change takes effect at the next visibility change.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class BehaviourEnabler : MonoBehaviour, Disableable
{
	public bool disabled = false;
	
	public void Disable(bool disable)
	{
		disabled = disable;
	}
	
	protected virtual void OnBecameVisible()
	{
		enabled = !disabled;
	}

	protected virtual void OnBecameInvisible()
	{
		enabled = false;
	}
}
