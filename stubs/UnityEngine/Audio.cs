// Stand-in for the Unity engine: audio sources and the listener (state only; nothing is heard).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float sourceVolume = 1f;
		// Run-time state: a copy starts silent.
		[NonSerialized] bool playing;
		[NonSerialized] float playStart;
		[NonSerialized] float oneShotsEnd = float.NegativeInfinity;

		public AudioClip clip;
		public float pitch = 1f;
		public bool mute;
		public bool loop;

		public float volume
		{
			get { return sourceVolume; }
			set { sourceVolume = Mathf.Clamp01(value); }
		}

		// True while the clip (or a one-shot) is still sounding: a clip ends after its length unless it loops.
		public bool isPlaying
		{
			get
			{
				if (Time.time < oneShotsEnd)
				{
					return true;
				}
				if (!playing || clip == null)
				{
					return false;
				}
				if (loop)
				{
					return true;
				}
				float speed = Math.Abs(pitch);
				return speed > 0f && (Time.time - playStart) * speed < clip.length;
			}
		}

		public void Play()
		{
			playing = clip != null;
			playStart = Time.time;
		}

		public void Stop()
		{
			playing = false;
			oneShotsEnd = float.NegativeInfinity;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null)
			{
				return;
			}
			float speed = Math.Abs(pitch);
			if (speed > 0f)
			{
				oneShotsEnd = Math.Max(oneShotsEnd, Time.time + oneShot.length / speed);
			}
		}
	}

	public class AudioListener : Behaviour
	{
		static float masterVolume = 1f;

		public static float volume
		{
			get { return masterVolume; }
			set { masterVolume = Mathf.Clamp01(value); }
		}
	}
}
