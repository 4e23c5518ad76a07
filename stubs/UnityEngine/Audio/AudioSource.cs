// Stand-in for Unity's AudioSource, AudioClip and AudioListener: playback state only (clip, volume, pitch, loop, time); nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	public class AudioClip : Object
	{
		[SerializeField] float m_Length = 1f;
		[SerializeField] int m_Frequency = 44100;
		[SerializeField] int m_Channels = 1;

		public float length { get { return m_Length; } set { m_Length = value; } }
		public int frequency { get { return m_Frequency; } }
		public int channels { get { return m_Channels; } }
		public int samples { get { return (int)(m_Length * m_Frequency); } }
		public bool isReadyToPlay { get { return true; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] float m_Pitch = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] bool m_Mute;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_IgnoreListenerVolume;
		[SerializeField] bool m_IgnoreListenerPause;
		[SerializeField] int m_Priority = 128;
		[SerializeField] float m_MinDistance = 1f;
		[SerializeField] float m_MaxDistance = 500f;
		[SerializeField] float m_PanLevel = 1f;
		[SerializeField] AudioRolloffMode m_RolloffMode;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] float m_Time;
		[NonSerialized] bool m_Started;
		[NonSerialized] float m_OneShotLeft;

		// The clips given to PlayOneShot, in order (for tests and `show`).
		[NonSerialized] List<AudioClip> m_OneShots;
		public List<AudioClip> oneShots { get { if (m_OneShots == null) m_OneShots = new List<AudioClip>(); return m_OneShots; } }

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool ignoreListenerVolume { get { return m_IgnoreListenerVolume; } set { m_IgnoreListenerVolume = value; } }
		public bool ignoreListenerPause { get { return m_IgnoreListenerPause; } set { m_IgnoreListenerPause = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = value; } }
		public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
		public float panLevel { get { return m_PanLevel; } set { m_PanLevel = value; } }
		public AudioRolloffMode rolloffMode { get { return m_RolloffMode; } set { m_RolloffMode = value; } }
		public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
		public float pan { get; set; }
		public float dopplerLevel { get; set; }

		public bool isPlaying { get { return (m_Playing && !m_Paused) || m_OneShotLeft > 0f; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public int timeSamples { get { return m_Clip != null ? (int)(m_Time * m_Clip.frequency) : 0; } set { if (m_Clip != null) m_Time = (float)value / m_Clip.frequency; } }

		public void Play() { m_Started = true; if (!m_Paused) m_Time = 0f; m_Playing = m_Clip != null; m_Paused = false; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { m_Started = true; m_Playing = false; m_Paused = false; m_Time = 0f; m_OneShotLeft = 0f; }
		public void Pause() { if (m_Playing) m_Paused = true; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			oneShots.Add(clip);
			m_OneShotLeft = Mathf.Max(m_OneShotLeft, clip.length);
		}
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }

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
