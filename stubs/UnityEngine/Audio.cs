// Stands in for Unity's audio: AudioSource, AudioClip, AudioListener, AudioLowPassFilter. Nothing is heard;
// a source counts as playing for its clip's length (divided by pitch) on the engine clock, a looping one until Stop.
using System;
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// A blank placeholder clip lasts 0 s unless a caller sets a length.
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		bool playing;
		float start, pos; // start on the clock of the current play; pos = position while stopped or paused

		float Duration { get { return Math.Abs(pitch) < 1E-06f ? float.PositiveInfinity : clip.length / Math.Abs(pitch); } }

		public bool isPlaying {
			get { return playing && clip != null && (loop || Time.time < start + Duration); }
		}

		public void Play()
		{
			playing = clip != null;
			start = Time.time - pos / Math.Max(Math.Abs(pitch), 1E-06f);
			pos = 0f;
		}
		public void Stop() { playing = false; pos = 0f; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}
}
