using UnityEngine;

/**
 * Finger flick detector. Currently inactive: it removes itself as soon as it wakes.
 * */
public class FingerFlickDetector : MonoBehaviour {
	public static string 		FingerFlickLeft = "OnFingerFlickLeft";
	public static string 		FingerFlickRight = "OnFingerFlickRight";
	public static string 		FingerFlickUp = "OnFingerFlickUp";
	public static string 		FingerFlickDown = "OnFingerFlickDown";
	
	public float				minDistanceForFlick = 128;
	public float				maxTimeForFlick = 1;
	
	private Vector2				touchPosition;
	private Vector2				currentPosition;
	private float				time;
	
	/// <summary>
	/// The component removes itself on wake, so none of the flick settings above take effect.
	/// </summary>
	void Awake () {
		DestroyImmediate(this);
	}
}
