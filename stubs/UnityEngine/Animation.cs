// Stands in for Unity's legacy Animation, AnimationState, AnimationClip and ParticleEmitter. Nothing moves: a state
// counts as playing for its length (divided by speed) on the engine clock; Loop, PingPong and ClampForever until stopped.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		internal Animation owner;
		internal float start, pos; // start on the clock while enabled; pos = time while not
		public bool enabled;
		public float length, speed = 1f, weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float time {
			get { return enabled ? (Time.time - start) * speed : pos; }
			set { if (enabled) start = Time.time - (speed == 0f ? 0f : value / speed); else pos = value; }
		}
		public float normalizedTime {
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
		internal float End {
			get {
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever || speed == 0f) return float.PositiveInfinity;
				return start + length / Math.Abs(speed);
			}
		}
		internal bool Playing { get { return enabled && Time.time < End; } }
		internal void Begin(float at) { start = at - (speed == 0f ? 0f : pos / speed); pos = 0f; enabled = true; }
		internal void Halt() { enabled = false; pos = 0f; }

		public void AddMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode = WrapMode.Once;
		AnimationClip defaultClip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		// null for a clip this animation does not have
		public AnimationState this[string name] {
			get { AnimationState s; return name != null && states.TryGetValue(name, out s) ? s : null; }
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Playing; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return defaultClip != null && Play(defaultClip.name, mode); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states.Values)
				if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Halt();
			// a clip already playing goes on without a rewind
			if (!s.Playing) s.Begin(Time.time);
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public void Blend(string name) { Blend(name, 1f, 0.3f); }
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.weight = targetWeight;
			if (!s.Playing) s.Begin(Time.time);
		}
		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		// CompleteOthers starts the clip when the ones playing now have ended (never behind a looping one).
		public AnimationState PlayQueued(string name, QueueMode queue, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow) { Play(name, mode); return s; }
			float at = Time.time;
			foreach (AnimationState o in states.Values)
				if (o != s && o.Playing && (mode == PlayMode.StopAll || o.layer == s.layer)) at = Math.Max(at, o.End);
			s.Begin(at);
			return s;
		}
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(name, queue, mode); }

		// stopping rewinds
		public void Stop() { foreach (AnimationState s in states.Values) s.Halt(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Halt(); }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minEmission, maxEmission;
		public int particleCount;
		public void ClearParticles() { particleCount = 0; }
	}
}
