using UnityEngine;
using System.Collections;

// This script requires the image to be a GUITexture
// tag it to ensure this
[RequireComponent (typeof (GUITexture))]

public class ScreenFader : MonoBehaviour {

	// Holds the screenshot of the last displayed menu.
	private Texture2D menuFadeTexture;
	
	// Controls the speed of the fade.
	public float fadeTime = 1.0f;

	// The GUITexture shows a full screen sized texture that is updated on each fade.
	void Awake () 
	{
		// The capture texture is sized once, at Awake, to the screen size at that time.
		menuFadeTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		guiTexture.texture = menuFadeTexture;
		
		// Turn texture off at the start
		guiTexture.enabled = false;
	}

	public void FadeToNewMenu()
	{
		// Make sure we aren't running already before we start to run.
		if (guiTexture.enabled)
			return;
		
		//Read the current active camera, i.e. the currently displaying menu
		menuFadeTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
		
		//alpha is .51f, because when GUITexture.enabled is true, then Unity makes the alpha equal to 255, otherwise, when you start you'll see
		//a flash because screenshot will have a 100% solid screen shot, and in the game the background will have a different alpha (e.g. .172)
		//dividing by 255 gives 129.96f, which is rounded up to .51
		menuFadeTexture.Apply();
		
		//If the texture was capturing the semi-transparent background on top of camera background, we need to adjust the alpha color
		Color color = guiTexture.color;
		// The start alpha matches the fade loop's start of .51.
		color.a = .51f;
		
		//The background is assumed to be semi-transparent and blended with
		//the camera background, so a plain screen capture would be a solid background.
		guiTexture.color = color;
		
		// Start the coroutine which does the fade
		StartCoroutine("FadeAway");
	}
	
	IEnumerator FadeAway() {
		guiTexture.enabled = true;
		// Fade the texture to clear.
		Color color = guiTexture.color;
		// The step is Time.deltaTime * 2 / fadeTime; with fadeTime 1, the alpha falls at 2 per
		// second and clears in about 0.26 seconds.
		for (float t = .51f; t > 0.0f; t -= Time.deltaTime * 1 / (fadeTime/2)) {
			color.a = t;
			guiTexture.color = color;
			yield return null;
		}
		// The texture is disabled at the end, which lets the next FadeToNewMenu call through.
		guiTexture.enabled = false;
	}
}
