// A plain stand-in for Unity's audio (clips, sources that print what they play, listeners), not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>Length in seconds (settable here, since there are no samples).</summary>
		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		double playStart = -1;
		double oneShotEnd = -1;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		static double Now { get { return Time.realtimeSinceStartup; } }
		static void Announce(AudioClip clip) { Debug.Write("[sound] " + clip.name); }

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			playStart = Now;
			Announce(clip);
		}

		/// <summary>
		/// volumeScale is ignored here, while Unity plays the one-shot at volume times volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null)
				return;
			double end = Now + clip.length;
			if (end > oneShotEnd)
				oneShotEnd = end;
			Announce(clip);
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = -1;
		}

		public bool isPlaying
		{
			get
			{
				if (playing && clip != null && (loop || Now < playStart + clip.length))
					return true;
				return Now < oneShotEnd;
			}
		}

		internal override void EngineAwake()
		{
			if (playOnAwake && enabled && clip != null)
				Play();
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			AudioSource a = (AudioSource)original;
			clip = a.clip;
			volume = a.volume;
			loop = a.loop;
			playOnAwake = a.playOnAwake;
		}
	}

	public sealed class AudioListener : Behaviour
	{
	}
}
