// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. They keep their state and play silently in virtual time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Placeholder clips are a minute long, so music code can run.
		internal float lengthValue = 60f;

		internal AudioClip()
		{
		}

		public float length
		{
			get { return lengthValue; }
		}
	}

	public class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> playing = new List<AudioSource>();

		bool playingFlag;

		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float time;

		public bool isPlaying
		{
			get { return playingFlag; }
		}

		public void Play()
		{
			if (clip == null)
				return;
			playingFlag = true;
			if (!playing.Contains(this))
				playing.Add(this);
		}

		public void Stop()
		{
			playingFlag = false;
			time = 0f;
			playing.Remove(this);
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		// Called by the player loop with the real (unscaled) frame time.
		internal static void AdvanceAll(float seconds)
		{
			foreach (AudioSource source in playing.ToArray())
			{
				if (source.destroyed || source.clip == null)
				{
					source.playingFlag = false;
					playing.Remove(source);
					continue;
				}
				source.time += seconds;
				float length = source.clip.length;
				if (source.time < length)
					continue;
				if (source.loop && length > 0f)
					source.time %= length;
				else
					source.Stop();
			}
		}
	}
}
