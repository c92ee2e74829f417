/*
 * Base for components that carry per-device inspector flags. Its virtual Awake destroys only this
 * component, and leaves the GameObject, when its isRelevantDevice check is true.
 */
using UnityEngine;

public abstract class DeviceSpecificScriptDestroyable : MonoBehaviour
{
	public bool destroyIPodTouch1Gen = true;
	public bool destroyIPodTouch2Gen = false;
	public bool destroyIPodTouch3Gen = false;
	public bool destroyIPhone = true;
	public bool destroyIPhone3G = true;
	public bool destroyIPhone3GS = false;
	public bool destroyBetter = false;
	
	/// <summary>
	/// A subclass that overrides Awake must call base.Awake() to keep this check.
	/// </summary>
	protected virtual void Awake()
	{
		bool isRelevantDevice = false;
		
		if(isRelevantDevice)
		{
			Destroy(this);
		}
	}
}
