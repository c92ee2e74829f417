/*
 * At Awake, switches the required Camera to orthographic and sizes it to fixedSize or to half the
 * screen height, so a height of 768 gives size 384, one world unit per pixel.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class OrthographicCamera : MonoBehaviour {
	
	public bool isFixedSize = false;
	public float fixedSize = 100;
	
	
	void Awake () {
		camera.isOrthoGraphic = true;
		if (isFixedSize) {
			camera.orthographicSize = fixedSize;
		} else {
			camera.orthographicSize = Screen.height/2;	
		}
	}
	
}
