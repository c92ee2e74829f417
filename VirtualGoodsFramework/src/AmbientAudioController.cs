using UnityEngine;

/// <summary>
/// Controls which ambient sound profile a scene uses; outdoors, indoors, etc.
/// </summary>
public class AmbientAudioController : MonoBehaviour
{
	public bool heardFromIndoors;				// if we use the LowPass effect for sfx
	public float startDelay = 5f;				// delay seconds after scene start before ambience begins
	public float frequency = 5f;				// how often to check for sounds when not playing
	public float maxEffectsChosen = 3f;			// max # of sounds to pick each tick, even if they can share channels  
	public Loudspeaker loudspeaker;				// optional to play announcements over this audio channel
	public float indoorCutoffFrequency = 2000;	// cutoff freq (lowpass)
	public float indoorsVolumeMultiplier = 0.25f; // volume effect
	public float chanceForLoudspeaker = 0.05f;	// chance that the speaker will play at any given time

	[System.Serializable]
	public class AmbientEffect
	{
		public float chance;			// 0 - 1, chance to play when the interval tick occurs
		public AudioSource source;		// a sound to play based on the chance
		public bool randomDelay;		// if we do a random delay instead of playing right away
		public float minRandomDelay;	// lower seconds for delay, if selected
		public float maxRandomDelay;	// upper seconds for delay, if selected
		public bool randomPitch;		// if we do a random pitch instead of using assigned value in the editor
		public float minRandomPitch = 1; // lower pitch in percent, if selected 1 == 100%
		public float maxRandomPitch = 1; // upper pitch in percent
		public Animation animation;
	}

	public AmbientEffect[] randomEffects;

	private void Awake()
	{
		// setup 
		if( heardFromIndoors )
		{
			// throw down a low pass filter
			Component[] sources = GetComponentsInChildren( typeof( AudioSource ) );
			foreach( AudioSource source in sources )
			{
				// Every child AudioSource gets its own filter, including the loudspeaker's and the
				// effect sources if they are children.
				AudioLowPassFilter filter = source.gameObject.AddComponent( typeof( AudioLowPassFilter ) ) as AudioLowPassFilter;
				filter.cutoffFrequency = indoorCutoffFrequency;
				
				source.volume *= indoorsVolumeMultiplier; // reduce the volume
			}
		}
	}

	/// <summary>
	/// Setup the scene Ambient Audio.
	/// </summary>
	void Start() 
	{
		// repeatable
		Invoke( "Init", startDelay );
		// Runs on the same delay as Init, so child sources start together with the first ambience
		// tick.
		InvokeRepeating( "Ambience", startDelay, frequency );
	}
	
	/// <summary>
	/// Tell the children they can start as well.
	/// </summary>
	private void Init()
	{
		gameObject.BroadcastMessage( "OnAmbientAudioControllerInitialized", SendMessageOptions.DontRequireReceiver );
	}

	/// <summary>
	/// Play an effect!
	/// </summary>
	private void Ambience() 
	{
		// optional loudspeaker
		if( loudspeaker && Random.value <= chanceForLoudspeaker )
		{
			loudspeaker.PlayRandom();
		}
		
		// random stochastic reaction loops
		int count = 0, played = 0;
		foreach( AmbientEffect effect in randomEffects )
		{
			// Caps how many effects can start per tick; array order decides which ones get the
			// first chance.
			if( played >= maxEffectsChosen ) break; // this tick has sufficient sound playing
			
			// An effect that is still playing is skipped, so the same source never overlaps
			// itself.
			if( effect.source.isPlaying == false )
			{
				if( Random.value <= effect.chance ) // then it's an effect to play!
				{
					// setup the pitch
					if( effect.randomPitch == true )
					{
						effect.source.pitch = Random.Range ( effect.minRandomPitch, effect.maxRandomPitch );
					}
					
					if( effect.randomDelay == true ) // delay it
					{
						// The index is passed rather than the effect; the coroutine reads the
						// delay range and source from the array.
						StartCoroutine( Play ( count ) );
					}
					else
					{
						effect.source.Play(); // no delay...
					}
					
					// The animation starts immediately, even when the sound is delayed.
					if( effect.animation != null )
					{
						effect.animation.Play();
					}
					
					// Counted as played even when the sound is delayed.
					++played;
				}
			}
			
			// Advances for every effect, so count always matches the array index.
			++count;
		}
	}
	
	/// <summary>
	/// Play a random sound with an optional waiting period.
	/// </summary>
	/// <param name='idx'>
	/// Index in the ambient effects array.
	/// </param>
	private System.Collections.IEnumerator Play( int idx )
	{
		yield return new WaitForSeconds( Random.Range ( randomEffects[ idx ].minRandomDelay, randomEffects[ idx ].maxRandomDelay ) );

		randomEffects[ idx ].source.Play();
	}
	
	
}
