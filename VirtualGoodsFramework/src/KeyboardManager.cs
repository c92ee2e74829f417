/*
 * Copies five inspector flags into the static TouchScreenKeyboard settings once, in Awake; the
 * settings apply to any keyboard opened afterwards.
 */
using UnityEngine;

public class KeyboardManager : MonoBehaviour
{
    public bool hideInput;
	
    public bool autoRotateToPortrait;
    public bool autoRotateToPortraitUpsideDown;

    public bool autoRotateToLandscapeLeft;
    public bool autoRotateToLandscapeRight;
	
	void Awake()
	{
		TouchScreenKeyboard.hideInput = hideInput;
		TouchScreenKeyboard.autorotateToPortrait = autoRotateToPortrait;
		TouchScreenKeyboard.autorotateToPortraitUpsideDown = autoRotateToPortraitUpsideDown;
		TouchScreenKeyboard.autorotateToLandscapeLeft = autoRotateToLandscapeLeft;
		TouchScreenKeyboard.autorotateToLandscapeRight = autoRotateToLandscapeRight;
	}
}
