/*
 * Keeps a table of named animation settings and plays, tests and stops them by id. Awake registers
 * each AnimationProperties entry set in the inspector, and gives the manager's own Animation to
 * any entry without one. Register initializes an entry only when its clip exists and its id is
 * new. Execute hands off to AnimationProperties.Execute, which applies the stored mode, fade and
 * weight to the entry's Animation. The mask flag silences Execute but leaves the stop and query
 * calls working.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnimationManager : MonoBehaviour {
	
	public Animation animation;
	public AnimationProperties[] animationDefinitions;
	
	public bool mask = false;
	
	/// <summary>
	/// Keyed by id, not clip name, so several ids can point at one clip with different settings;
	/// the first registration of an id wins.
	/// </summary>
	private Dictionary<string, AnimationProperties> animations = new Dictionary<string, AnimationProperties>(16);

	private void Awake() {
	
		foreach (AnimationProperties animation in animationDefinitions) {
			// The fallback must come before Register, because AnimationExists and Initialize both
			// index into this Animation.
			if (animation.animation == null) {
				animation.animation = this.animation;
			} 
			Register(animation);
		}
	
	}
	
	public void Register(AnimationProperties property) {
		if (!animations.ContainsKey(property.id)) {
			// Initialize writes layer, speed, weight and blend mode onto the clip state, and may
			// start playback at once when playOnAwake is set.
			if (property.AnimationExists()) {	
				property.Initialize();
				animations.Add(property.id, property);
			} else {
				Debug.LogWarning("animation does not exist. name = " + property.id);
			}
		} else {
			Debug.LogWarning("animation property already exists in animation manager: " + property.id);
		}
	}
	
	public bool HasAnimation(string id) {
		return animations.ContainsKey(id);
	}
	
	public void Execute(string id) {
		// While mask is true, requests are dropped silently, with no error even for an unknown id.
		if (!mask) {
			if (animations.ContainsKey(id)) {
				animations[id].Execute();			
			} else {
				Debug.LogError("animation does not exist in animation manager: " + id);
			}
		}
	}
	
	public bool IsExecuting(string id) {
		return (animations.ContainsKey(id) && animations[id].IsPlaying);
	}
	
	public void StopExecuting(string id) {
		if (animations.ContainsKey(id)) {
			animations[id].Stop();			
		}
	}	
	
	public void StopExecuting(string id, bool rewind) {
		if (animations.ContainsKey(id)) {
			animations[id].Stop(rewind);
		}
	}
	
}

/// <summary>
/// Serializable so these entries can be edited as an array on AnimationManager; each one ties an id
/// to a clip name on one Animation.
/// </summary>
[Serializable]
public class AnimationProperties {
	
	public enum ExecutionMode {
		CrossFade,
		Play,
		PlayQueued,
		Blend,
		CrossFadeQueued
	}
	
	public string id;
	public string name;
	public bool enabled;
	public Animation animation;
	public bool playOnAwake = false;
	public float speed;
	public bool randomizeNormalizedTime = false;
	public ExecutionMode executionMode;
	public PlayMode playMode;
	public QueueMode queueMode;
	public AnimationBlendMode blendMode;
	public Transform mixingTransform;
	public int layer = 0;
	public float weight = 0f;
	public float targetWeight;
	public float fadeLength;
	public bool allowToPlayMultiple = false;
	public bool stopAllAnimationsFirst = false;
	public bool stopThisAnimationFirst = false;
	
	public AnimationProperties() {
	}
	
	public void Initialize() {
		animation[name].layer = layer;
		animation[name].speed = speed;
		animation[name].weight = weight;
		animation[name].blendMode = blendMode;
		if (mixingTransform) {
			animation[name].AddMixingTransform(mixingTransform);
		}
		// Zero counts as unset: targetWeight 0 becomes 1 and fadeLength 0 becomes 0.3 seconds, so
		// a Blend or CrossFade with a true zero cannot be configured.
		if (targetWeight == 0f) {
			targetWeight = 1f;
		}
		if (fadeLength == 0f) {
			fadeLength = 0.3f;
		}
		if (playOnAwake) {
			Execute();
		}
	}
	
	public void Execute() {
		if (enabled) {
			// Unless allowToPlayMultiple is set, a call made while the clip is already playing
			// does nothing.
			if (allowToPlayMultiple || !IsPlaying) {
				if (stopAllAnimationsFirst) {
					animation.Stop();
				}
				if (stopThisAnimationFirst) {
					animation.Stop(name);
				}
				if (randomizeNormalizedTime) {
					animation[name].normalizedTime = UnityEngine.Random.value;
				}		
				// The checks are independent, but executionMode holds one value, so only one of
				// these calls runs.
				if (executionMode == ExecutionMode.Blend) {
					animation.Blend(name, targetWeight, fadeLength);
				}
				if (executionMode == ExecutionMode.CrossFade) {
					animation.CrossFade(name, fadeLength, playMode);
				}
				if (executionMode == ExecutionMode.CrossFadeQueued) {
					animation.CrossFadeQueued(name, fadeLength, queueMode, playMode);			
				}
				if (executionMode == ExecutionMode.Play) {
					animation.Play(name, playMode);
				}
				if (executionMode == ExecutionMode.PlayQueued) {
					animation.PlayQueued(name, queueMode, playMode);			
				}
			}
		}
	}
	
	public bool AnimationExists() {
		return (animation[name] != null);
	}
	
	public bool IsPlaying {
		get { return animation.IsPlaying(name); }
	}
	
	public void Stop() {
		animation.Stop(name);	
	}
	
	/// <summary>
	/// Animation.Stop rewinds the clip, so its time is saved first and written back when rewind is
	/// false, which leaves the clip stopped at the point it had reached.
	/// </summary>
	public void Stop(bool rewind) {
		float time = animation[name].time;
		animation.Stop(name);
		if (rewind) {
			animation.Rewind(name);
		} else {
			animation[name].time = time;
		}
	}
	
}
