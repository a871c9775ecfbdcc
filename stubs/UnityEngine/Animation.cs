// A plain stand-in for Unity's legacy Animation (clips by name, states with time and events; nothing is posed), not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return !(exists is null); }
	}

	/// <summary>
	/// Holds only a time and a function name; Unity's event can also carry a string, float, int or
	/// object parameter, which this stub neither stores nor sends.
	/// </summary>
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;

		public AnimationEvent()
		{
		}
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		/// <summary>Length in seconds (settable here, since no curves exist to measure).</summary>
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			if (evt != null)
				events.Add(evt);
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		internal bool fresh;
		readonly List<Transform> mixing = new List<Transform>();

		internal AnimationState()
		{
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }

		/// <summary>
		/// Only stored here; Unity limits the state's effect to that transform and its children.
		/// </summary>
		public void AddMixingTransform(Transform mix)
		{
			if (mix != null)
				mixing.Add(mix);
		}

		WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default)
					return wrapMode;
				if (owner != null && owner.wrapMode != WrapMode.Default)
					return owner.wrapMode;
				return WrapMode.Once;
			}
		}

		/// <summary>Moves time on; returns the events crossed.</summary>
		internal List<AnimationEvent> Advance(float delta)
		{
			List<AnimationEvent> crossed = null;
			float prev = time;
			float next = prev + delta;
			bool includeStart = fresh;
			fresh = false;
			float len = length;
			WrapMode mode = EffectiveWrap;
			bool looping = mode == WrapMode.Loop || mode == WrapMode.PingPong;
			if (!looping && next >= len)
			{
				next = len;
				if (mode != WrapMode.ClampForever)
					enabled = false;
			}
			time = next;
			if (clip == null || clip.events.Count == 0 || next < prev || (next == prev && !includeStart))
				return null;
			foreach (AnimationEvent e in clip.events)
			{
				if (looping && len > 0)
				{
					int first = (int)System.Math.Floor(prev / len);
					int last = (int)System.Math.Floor(next / len);
					for (int k = first; k <= last; k++)
					{
						float at = e.time + k * len;
						if (at > prev && at <= next || includeStart && at == prev)
						{
							if (crossed == null)
								crossed = new List<AnimationEvent>();
							crossed.Add(e);
						}
					}
				}
				else if (e.time > prev && e.time <= next || includeStart && e.time == prev)
				{
					if (crossed == null)
						crossed = new List<AnimationEvent>();
					crossed.Add(e);
				}
			}
			return crossed;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name)
						return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.owner = this;
				s.name = newName;
				states.Add(s);
			}
			s.clip = clip;
			s.wrapMode = clip.wrapMode;
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play(PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = null;
			if (clip != null)
			{
				foreach (AnimationState candidate in states)
					if (ReferenceEquals(candidate.clip, clip))
						s = candidate;
				if (s == null)
				{
					AddClip(clip, clip.name);
					s = this[clip.name];
				}
			}
			if (s == null)
				return false;
			return Play(s.name, mode);
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states)
				if (!ReferenceEquals(other, s) && (mode == PlayMode.StopAll || other.layer == s.layer))
				{
					other.enabled = false;
					other.time = 0;
				}
			if (!s.enabled)
			{
				if (s.length > 0 && s.time >= s.length)
					s.time = 0;
				s.fresh = true;
			}
			s.enabled = true;
			s.weight = 1f;
			return true;
		}

		/// <summary>
		/// Ignores fadeLength and switches at once, stopping the other states on the layer; Unity
		/// blends the weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		internal override void EngineAwake()
		{
			if (playAutomatically && clip != null && enabled)
				Play();
		}

		internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
		{
			base.CopyFrom(original, map);
			Animation a = (Animation)original;
			clip = a.clip;
			playAutomatically = a.playAutomatically;
			wrapMode = a.wrapMode;
			foreach (AnimationState s in a.states)
			{
				AddClip(s.clip, s.name);
				AnimationState c = this[s.name];
				c.speed = s.speed;
				c.layer = s.layer;
				c.blendMode = s.blendMode;
				c.wrapMode = s.wrapMode;
			}
		}

		internal static void AdvanceAll(float dt)
		{
			if (dt <= 0)
				return;
			foreach (Animation a in Engine.animations.ToArray())
			{
				if (a.destroyed || !a.enabled || a.gameObject == null || !a.gameObject.activeInHierarchy)
					continue;
				foreach (AnimationState s in a.states.ToArray())
				{
					if (!s.enabled)
						continue;
					List<AnimationEvent> crossed = s.Advance(dt * s.speed);
					if (crossed == null)
						continue;
					// A missing receiver passes silently here, while Unity logs an error for an
					// animation event that no script on the object handles.
					foreach (AnimationEvent e in crossed)
						if (!a.destroyed && !a.gameObject.destroyed)
							a.gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
