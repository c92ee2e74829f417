/*
 * Sets the volume of the AudioSource on the object tagged "Music" from step buttons or a slider,
 * keeps the knob in sync, and saves the volume under "volume-music" in PlayerPrefs on disable.
 */
using UnityEngine;

public class MusicVolumeSettings : MonoBehaviour
{
	// ----------------------------------------------------------
	// References to external objects and properties
	// ----------------------------------------------------------
	public float zeroVolumeX;
	public float fullVolumeX;
	public UISlider knob;
	public float buttonStep;

	// ----------------------------------------------------------
	// Internal object implementation
	// ----------------------------------------------------------
	private AudioSource gameMusic;

	private void OnEnable()
	{
		GameObject go = GameObject.FindGameObjectWithTag( "Music" );
		if ( go )
		{
			gameMusic = go.audio;

			AlignKnob();
		}
	}
	
	private void OnDisable()
	{
		if ( gameMusic )
		{
			PlayerPrefs.SetFloat( "volume-music", gameMusic.volume );
			PlayerPrefs.Save();
		}
	}

	private void OnDecreaseButton()
	{
		// Clamp01 keeps the volume in 0..1; e.g. 0.95 plus a step of 0.1 gives 1.
		gameMusic.volume = Mathf.Clamp01( gameMusic.volume - buttonStep );
		AlignKnob();
	}

	private void OnIncreaseButton()
	{
		gameMusic.volume = Mathf.Clamp01( gameMusic.volume + buttonStep );
		AlignKnob();
	}

	private void OnKnobDrag()
	{
		// The knob value is applied directly, so the slider's range is taken as a volume of 0..1.
		gameMusic.volume = knob.Value;
	}

	private void AlignKnob()
	{
		knob.Value = gameMusic.volume;
	}
}
