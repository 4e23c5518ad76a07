// Stand-in for Unity's ParticleSystem (with ParticleSystemRenderer):
// playing/emission state and a clock; a non-looping system stops after its duration plus particle lifetime. No particles exist.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Loop = true;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_EnableEmission = true;
		[SerializeField] float m_StartLifetime = 5f;
		[SerializeField] float m_StartDelay;
		[SerializeField] float m_PlaybackSpeed = 1f;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] bool m_Started;
		[NonSerialized] float m_Time;
		[NonSerialized] int m_Emitted;

		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }

		public bool isPlaying { get { return m_Playing && !m_Paused; } }

		ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Targets(withChildren))
			{
				p.m_Started = true;
				if (!p.m_Paused) p.m_Time = 0f;
				p.m_Playing = true;
				p.m_Paused = false;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) { p.m_Started = true; p.m_Playing = false; p.m_Paused = false; p.m_Time = 0f; p.m_Emitted = 0; } }

		internal override void EngineFrame(float deltaTime)
		{
			// Play on awake starts on the first engine frame here, rather than when the object
			// awakes as in Unity.
			if (!m_Started)
			{
				m_Started = true;
				if (m_PlayOnAwake) Play(false);
			}
			if (!m_Playing || m_Paused) return;
			m_Time += deltaTime * m_PlaybackSpeed;
			if (!m_Loop && m_Time >= m_StartDelay + m_Duration + m_StartLifetime) { m_Playing = false; m_Time = 0f; m_Emitted = 0; }
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
