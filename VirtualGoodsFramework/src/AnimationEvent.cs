/*
 * Exposes Animation playback calls as public methods on one component, so each method passes its
 * arguments unchanged to the Animation on the same GameObject, which RequireComponent keeps
 * present. The component keeps no state of its own.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationEvent : MonoBehaviour {
	
	/// <summary>
	/// The short overloads leave fade length and play or queue modes to Animation's own defaults.
	/// </summary>
	public void CrossFade(string name) {
		animation.CrossFade(name);
	}
	
	public void CrossFade(string name, float fadeLength, PlayMode playMode) {
		animation.CrossFade(name, fadeLength, playMode);
	}
	
	public void CrossFadeQueued(string name) {
		animation.CrossFadeQueued(name);
	}
	
	public void CrossFadeQueued(string name, float fadeLength, QueueMode queueMode, PlayMode playMode) {
		animation.CrossFadeQueued(name, fadeLength, queueMode, playMode);
	}
	
	public void Blend(string name) {
		animation.Blend(name);
	}
	
	public void Blend(string name, float targetWeight, float fadeLength) {
		animation.Blend(name, targetWeight, fadeLength);
	}
	
	public void PlayQueued(string name) {
		animation.PlayQueued(name);
	}
	
	public void PlayQueued(string name, QueueMode queueMode, PlayMode playMode) {
		animation.PlayQueued(name, queueMode, playMode);
	}
	
}
