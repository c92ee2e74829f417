/*
 * Sets the attached camera's orthographic size once, at Start. It uses defaultSize unless the
 * screen width is exactly 480 or at least 800, which select the two Android values.
 * honorScreenSizeOnly overrides all of these with half the screen height. The component then
 * removes itself if destroyWhenDone is set.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraSizer : MonoBehaviour 
{
	// miscellaneous
	public bool forceToDefault = false;
	public bool honorScreenSizeOnly = false;
	
	// platform
	public float defaultSize = 320;
	public float platformOSX = 320;
	public float platformWindows = 320;
	
	public float platformOSXWeb = 320;
	public float platformWindowsWeb = 320;
	
	public float platformIPhone480 = 240;
	public float platformIPhone960 = 240;
	public float platformIPad1024 = 320;

	public float platformAndroid480 = 240;
	public float platformAndroid800 = 320;

	public float platformUnknown = 320;
	
	// overrides
	public float override1stGenIPod = 0.0f;
	public float override2ndGenIPod = 0.0f;
	public float override3rdGenIPod = 0.0f;
	public float override4thGenIPod = 0.0f;
	public float override1stGenIPhone = 0.0f;
	public float override2ndGenIPhone = 0.0f;
	public float override3rdGenIPhone = 0.0f;
	public float override4thGenIPhone = 0.0f;
	public float override1stGenIPad = 0.0f;
	
	public bool destroyWhenDone = true;
	
	void Start()
	{
		if(enabled)
		{
			float newSize = defaultSize;
			if(forceToDefault == false)
			{
				if(Screen.width == 480)
				{
					newSize = platformAndroid480;
				}
				else if(Screen.width >= 800)
				{
					newSize = platformAndroid800;
				}
			}
	
			if(honorScreenSizeOnly)
			{
				// This is integer division, so a height of 481 gives 240.
				newSize = (Screen.height / 2);
			}

			camera.orthographicSize = newSize;
			if(destroyWhenDone == true)
			{
				Destroy(this);
			}
		}
	}
}
