// Stand-in for the EZ GUI plug-in (Above and Beyond Software), its controls (UIButton, UIStateToggleBtn,
// UISlider): controls that hold their state (text, control state, frame, toggle state, slider value).
// Nothing taps them here; tests call the game's handlers.
using System;
using UnityEngine;

public class UIButton : AutoSpriteBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public AudioSource soundOnClick;
	public int FixedFrame;
	string text = "";
	CONTROL_STATE state;
	int curFrame;

	public string Text
	{
		get { return text; }
		set { text = value != null ? value : ""; }
	}

	public CONTROL_STATE controlState { get { return state; } }

	public void SetControlState(CONTROL_STATE s) { state = s; }

	public void SetCurFrame(int frame) { curFrame = frame; }
}

public class UIStateToggleBtn : AutoSpriteBase
{
	int state;

	public int StateNum { get { return state; } }

	public void SetToggleState(int s) { state = s; }
}

public class UISlider : MonoBehaviour
{
	float value;

	// 0..1
	public float Value
	{
		get { return value; }
		set { this.value = Math.Max(0f, Math.Min(1f, value)); }
	}
}
