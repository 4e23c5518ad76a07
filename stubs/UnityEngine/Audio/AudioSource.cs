// Stand-in for Unity's AudioSource, AudioClip and AudioListener: playback state only (clip, volume, pitch, loop, time); nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] float m_Length = 1f;

		public float length { get { return m_Length; } set { m_Length = value; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_IgnoreListenerPause;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] float m_Time;
		[NonSerialized] bool m_Started;
		[NonSerialized] float m_OneShotLeft;

		// The clips given to PlayOneShot, in order (for tests and `show`).

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

		public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShotLeft > 0f; } }

		public void Play() { m_Started = true; if (!m_Paused) m_Time = 0f; m_Playing = m_Clip != null; m_Paused = false; }
		public void Stop() { m_Started = true; m_Playing = false; m_Paused = false; m_Time = 0f; m_OneShotLeft = 0f; }
		public void Pause() { if (m_Playing) m_Paused = true; }

		internal override void EngineFrame(float deltaTime)
		{
			if (!enabled) return;
			if (!m_Started)
			{
				m_Started = true;
				if (m_PlayOnAwake && m_Clip != null) Play();
			}
			float dt = AudioListener.pause && !m_IgnoreListenerPause ? 0f : deltaTime;
			if (m_OneShotLeft > 0f) m_OneShotLeft -= dt;
			if (!m_Playing || m_Paused || m_Clip == null) return;
			// A negative pitch still moves time forward here, while Unity plays the clip
			// backwards.
			m_Time += dt * Mathf.Abs(m_Pitch);
			if (m_Time >= m_Clip.length)
			{
				if (m_Loop) m_Time = m_Clip.length > 0f ? m_Time % m_Clip.length : 0f;
				else { m_Playing = false; m_Time = 0f; }
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
