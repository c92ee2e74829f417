using System;
using UnityEngine;

/// <summary>
/// Supplies the content for a scroll view; Draw receives the portal rect, the scroll position and
/// the skin each pass.
/// </summary>
public abstract class NuGUIScrollViewContentManager : MonoBehaviour 
{
	public Boolean enableFingerFlick;
	protected NuGUIScrollViewUnityGUI scrollView;	

	//flinger
	private FingerFlickDetector fingerFlickDetector;
	
	public abstract void SetUp();
	public abstract void Draw(Rect positionPortal, Vector2 scrollPosition, GUISkin guiSkin);

	protected virtual void Start()
	{
		// The detector is optional; when it is present, its enabled state follows
		// enableFingerFlick from Start onward.
		fingerFlickDetector = this.GetComponent(typeof(FingerFlickDetector)) as FingerFlickDetector;
		if(fingerFlickDetector != null)
			fingerFlickDetector.enabled = enableFingerFlick;
	}
	

	public void SetScrollView(NuGUIScrollViewUnityGUI scrollView)
	{
		this.scrollView = scrollView;
	}
	
	/// <summary>
	/// this method will be called, if FingerFlickDetector is attached and DETECT_FINGER_FLICK_LEFT message was received
	/// </summary>
	protected virtual void OnFingerFlickLeft()
	{
		// override this method, if you need to know when a finger flick left was detected
	}

	/// <summary>
	/// this method will be called, if FingerFlickDetector is attached and DETECT_FINGER_FLICK_RIGHT message was received
	/// </summary>
	protected virtual void OnFingerFlickRight()
	{
		// override this method, if you need to know when a finger flick right was detected
	}

	/// <summary>
	/// this method will be called, if FingerFlickDetector is attached and DETECT_FINGER_FLICK_UP message was received
	/// </summary>
	protected virtual void OnFingerFlickUp()
	{
		// override this method, if you need to know when a finger flick up was detected
	}

	/// <summary>
	/// this method will be called, if FingerFlickDetector is attached and DETECT_FINGER_FLICK_DOWN message was received
	/// </summary>
	protected virtual void OnFingerFlickDown()
	{
		// override this method, if you need to know when a finger flick down was detected
	}
}
