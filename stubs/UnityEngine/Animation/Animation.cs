// Stand-in for Unity's Animation, AnimationState, AnimationClip and AnimationEvent: which clips play, their time and wrap mode.
// A clip is a placeholder with a length; time advances each frame (EngineFrame) and a non-looping clip stops at its length.
// Nothing is sampled onto the transforms. A clip's events (AddEvent) are sent, as Unity does, to the scripts of
// the animated object once the playing clip reaches their time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		[SerializeField] float m_Length = 1f;
		[SerializeField] float m_FrameRate = 30f;
		[SerializeField] WrapMode m_WrapMode;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; m_Length = length; }

		public float length { get { return m_Length; } set { m_Length = value; } }
		public float frameRate { get { return m_FrameRate; } set { m_FrameRate = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	public class AnimationState
	{
		internal Animation owner;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }

		public AnimationState() { speed = 1f; weight = 1f; }

		public float length { get { return clip != null ? clip.length : 0f; } }

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
				return WrapMode.Once;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] AnimationClip m_Clip;
		[SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];
		[SerializeField] bool m_PlayAutomatically = true;
		[SerializeField] WrapMode m_WrapMode;
		[NonSerialized] List<AnimationState> m_States;
		[NonSerialized] bool m_AutoPlayed;

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in States) s.wrapMode = value; }
		}

		List<AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new List<AnimationState>();
					if (m_Animations != null)
						foreach (AnimationClip c in m_Animations)
							if (c != null) AddState(c, c.name);
					if (m_Clip != null && Find(m_Clip.name) == null) AddState(m_Clip, m_Clip.name);
				}
				return m_States;
			}
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { owner = this, clip = c, name = name, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : m_WrapMode };
			m_States.Add(s);
			return s;
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			return null;
		}

		public AnimationState this[string name] { get { List<AnimationState> l = States; return Find(name); } }

		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }

		public void AddClip(AnimationClip clip, string newName)
		{
			List<AnimationState> l = States;
			AnimationState old = Find(newName);
			if (old != null) m_States.Remove(old);
			AddState(clip, newName);
			if (m_Animations == null) m_Animations = new AnimationClip[0];
			if (Array.IndexOf(m_Animations, clip) < 0) { Array.Resize(ref m_Animations, m_Animations.Length + 1); m_Animations[m_Animations.Length - 1] = clip; }
		}

		public bool isPlaying { get { foreach (AnimationState s in States) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (m_Clip == null) return false;
			return Play(m_Clip.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			m_AutoPlayed = true;
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in States)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.enabled = false; s.time = 0f; }
			// Playing a stopped (or finished) state starts it from the beginning; a playing one continues.
			if (!state.enabled) state.time = state.speed < 0f ? state.length : 0f;
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		/// <summary>
		/// fadeLength is ignored: the clip starts at once through Play and the other states on its
		/// layer stop immediately, whereas Unity blends their weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public void Stop() { m_AutoPlayed = true; foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
		public void Sample() { }

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		internal override void EngineFrame(float deltaTime)
		{
			if (!enabled) return;
			if (!m_AutoPlayed)
			{
				m_AutoPlayed = true;
				if (m_PlayAutomatically && m_Clip != null) Play();
			}
			foreach (AnimationState s in States)
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += deltaTime * s.speed;
				if (s.clip != null)
					foreach (AnimationEvent e in s.clip.m_Events.ToArray())
						if (e.time >= from && e.time < s.time) gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
				float len = s.length;
				switch (s.EffectiveWrap)
				{
					case WrapMode.Loop:
					case WrapMode.PingPong:
						break;
					case WrapMode.ClampForever:
						if (s.time > len) s.time = len;
						break;
					default:
						if (s.time >= len || s.time < 0f) { s.enabled = false; s.time = 0f; }
						break;
				}
			}
		}
	}
}
