/*
 * Records the screen size in static fields when enabled and derives a horizontally centred
 * viewport rectangle that keeps referenceAspectRatio, readable anywhere through static getters;
 * the defaults hold until the first OnEnable.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour {

	public bool screenCanDarken;

	private static int screenWidth = 480;
	private static int screenHeight = 320;
	
	private static float aspectRatio = 1.5f;
	public float referenceAspectRatio = 1.5f;
	
	private static int orthorgraphicCameraSize = 160;
	
	private static Rect adjustedViewPortRect = new Rect(0f, 0f, 1f, 1f);	
	
	void Awake(){
		if (!screenCanDarken){
			Screen.sleepTimeout = 0;
		}
	}
	
	void OnEnable(){
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		
		aspectRatio = (float) screenWidth / (float) screenHeight;
		
		orthorgraphicCameraSize = 320;
		
		// For example, 1136x640 gives aspect 1.775, width 1.5 / 1.775 ≈ 0.845 and x ≈ 0.077.
		adjustedViewPortRect.width = referenceAspectRatio / aspectRatio;
		adjustedViewPortRect.x = (1f - adjustedViewPortRect.width) / 2f;
	}		
	
	public static int Width
	{
		get{
			return screenWidth;
		}
	}
	
	public static int Height
	{
		get{
			return screenHeight;
		}
	}
	
	public static int OrthrographicCameraSize
	{
		get{
			return orthorgraphicCameraSize;
		}
	}
	
	public static Rect AdjustedViewPortRect {
		get{
			return adjustedViewPortRect;	
		}	
	}
}
