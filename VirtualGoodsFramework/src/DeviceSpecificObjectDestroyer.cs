/*
 * Holds per-device inspector toggles. Awake destroys the whole GameObject, not just this
 * component, when its isRelevantDevice check is true.
 */
using UnityEngine;

public class DeviceSpecificObjectDestroyer : MonoBehaviour
{
	public bool iPodTouch1Gen = true;
	public bool iPodTouch2Gen = false;
	public bool iPodTouch3Gen = false;
	public bool iPhone = true;
	public bool iPhone3G = true;
	public bool iPhone3GS = false;
	
	private void Awake()
	{
		bool isRelevantDevice = false;
		
		if(isRelevantDevice)
		{
			Destroy(gameObject);
		}
	}
}
