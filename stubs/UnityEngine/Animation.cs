// Stands in for Unity's legacy Animation, AnimationState and ParticleEmitter: plain holders. No clip can be added to
// an Animation here, so it has no states: a name finds none, nothing plays and Play returns false.
namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationState
	{
		public float speed, weight, normalizedTime, time;
		public int layer;
		public AnimationBlendMode blendMode;
		public void AddMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour
	{
		public AnimationState this[string name] { get { return null; } }
		public bool IsPlaying(string name) { return false; }
		public bool Play() { return false; }
		public bool Play(string name, PlayMode mode) { return false; }
		public void CrossFade(string name) { }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { }
		public void Blend(string name) { }
		public void Blend(string name, float targetWeight, float fadeLength) { }
		public AnimationState PlayQueued(string name) { return null; }
		public AnimationState PlayQueued(string name, QueueMode queue, PlayMode mode) { return null; }
		public AnimationState CrossFadeQueued(string name) { return null; }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue, PlayMode mode) { return null; }
		public void Stop() { }
		public void Stop(string name) { }
		public void Rewind() { }
		public void Rewind(string name) { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minEmission, maxEmission;
		public void ClearParticles() { }
	}
}
