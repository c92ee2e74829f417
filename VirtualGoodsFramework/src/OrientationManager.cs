/*
 * Applies the four support flags to Unity's Screen autorotation settings in Awake when the
 * component is enabled, then removes itself in Start. Any orientation handling therefore comes
 * from those settings.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour 
{
	
	//make sure u have PlayerSettings for supported orientation is in sync with code

	
	public bool iPadOnly = false;
	public bool supportPortrait = false;
	public bool supportPortraitUpsideDown = false;
	public bool supportLandscapeLeft = true;
	public bool supportLandscapeRight = true;
	
	public bool adjustToOrientationChange = true;
	
	public float orientationCheckRate = 1.0f;
	
	/// <summary>
	/// Handlers receive the manager and the new ScreenOrientation.
	/// </summary>
	public delegate void OrientationManagerHandler(OrientationManager manager, ScreenOrientation orientation);
	public static event OrientationManagerHandler OnOrientationChanged;
	
	/////////////////
	
	void Awake() 
	{
		// If the component is disabled in the scene, the autorotation settings are left as they
		// were.
		if (enabled) {
			Screen.autorotateToPortrait = supportPortrait;
			Screen.autorotateToPortraitUpsideDown = supportPortraitUpsideDown;
			Screen.autorotateToLandscapeLeft = supportLandscapeLeft;
			Screen.autorotateToLandscapeRight = supportLandscapeRight;
		}
	}
	
	void Start()
	{
		//can't adjust, and controlled via editor
		Destroy(this);
	}
	
	public void CheckAndAdjustOrientation()
	{
		
	}
	
	
}
