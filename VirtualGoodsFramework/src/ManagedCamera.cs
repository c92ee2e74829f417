/*
 * Sets a camera's orthographic flag and orthographicSize at a chosen lifecycle point: OnEnable,
 * Awake, Start, or when Setup is called directly. The size comes from the Mode: half the screen
 * height in pixels, ScreenManager's managed size (optionally with its adjusted viewport rect), or
 * manualOrthographicSize. Screens taller than 480 pixels use androidMode; others use mode. By
 * default the component destroys itself afterwards, so Setup runs once.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ManagedCamera : MonoBehaviour {

	public enum When { OnEnable, Awake, Start, Manual }
	public When when = When.OnEnable;
	
	public enum Mode { Managed, HonorDevice, Manual }
	public Mode mode = Mode.Managed;
	public Mode androidMode = Mode.Managed;
	
	public bool manageViewPortRect = false;
	
	public bool isOrthographic = true;
	
	public int manualOrthographicSize = 320;
	
	public bool destroyWhenDone = true;
	
	void OnEnable()
	{
		if (when == When.OnEnable) Setup();
 	}
	
	void Awake()
	{
		if (when == When.Awake) Setup();
	}
	
	void Start()
	{
		if (when == When.Start) Setup();
	}
	
	////////////////////////////////////////////////////
	
	public void Setup()
	{
		camera.orthographic = isOrthographic;
		
		// For example, a screen 800 pixels tall with androidMode HonorDevice gets orthographicSize
		// 400, whatever mode is set to.
		if (Screen.height > 480) {
			switch(androidMode) {
				case Mode.HonorDevice:
					camera.orthographicSize = Screen.height/2;
					break;
				case Mode.Managed:
					camera.orthographicSize = ScreenManager.OrthrographicCameraSize;
	            	if (manageViewPortRect) camera.rect = ScreenManager.AdjustedViewPortRect;
					break;
				case Mode.Manual:
					camera.orthographicSize = manualOrthographicSize;
					break;
			}
			
		} else {
			switch(mode) {
				case Mode.HonorDevice:
					camera.orthographicSize = Screen.height/2;
					break;
				case Mode.Managed:
					camera.orthographicSize = ScreenManager.OrthrographicCameraSize;
	            	if (manageViewPortRect) camera.rect = ScreenManager.AdjustedViewPortRect;
					break;
				case Mode.Manual:
					camera.orthographicSize = manualOrthographicSize;
					break;
			}
		}
			
		
		// This removes only this component; the Camera and its settings stay.
		if (destroyWhenDone) Destroy(this);
	}	
}
