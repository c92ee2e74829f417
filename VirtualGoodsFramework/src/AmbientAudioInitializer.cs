using UnityEngine;

/// <summary>
/// Class to work with the ambient audio controller to initialize this source after everyone else.
/// </summary>
[RequireComponent (typeof( AudioSource))]
public class AmbientAudioInitializer : MonoBehaviour
{				
	/// <summary>
	/// This hides the inherited Behaviour.enabled, so it does not disable the component.
	/// </summary>
	public bool enabled = true; // if false, the source is not played and may be destroyed instead
	public bool destroyIfNotEnabled = true;
	public bool playOnInit = true;
	
	private void OnAmbientAudioControllerInitialized()
	{
		if( enabled == true )
		{
			// Uses the component's AudioSource, which RequireComponent guarantees is present.
			if( playOnInit == true ) audio.Play();
		}
		else 
		{
			if( destroyIfNotEnabled ) Destroy( gameObject );
		}
	}
}
