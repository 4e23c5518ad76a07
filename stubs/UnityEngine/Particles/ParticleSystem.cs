// Stand-in for Unity's ParticleSystem (with ParticleSystemRenderer, legacy ParticleEmitter/ParticleAnimator):
// playing/emission state and a clock; a non-looping system stops after its duration plus particle lifetime. No particles exist.
using System;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, World }

	public class ParticleSystem : Component
	{
		[SerializeField] float m_Duration = 5f;
		[SerializeField] bool m_Loop = true;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] bool m_EnableEmission = true;
		[SerializeField] float m_EmissionRate = 10f;
		[SerializeField] float m_StartLifetime = 5f;
		[SerializeField] float m_StartSpeed = 5f;
		[SerializeField] float m_StartSize = 1f;
		[SerializeField] float m_StartDelay;
		[SerializeField] float m_StartRotation;
		[SerializeField] Color m_StartColor = Color.white;
		[SerializeField] float m_GravityModifier;
		[SerializeField] float m_PlaybackSpeed = 1f;
		[SerializeField] ParticleSystemSimulationSpace m_SimulationSpace;
		[NonSerialized] bool m_Playing;
		[NonSerialized] bool m_Paused;
		[NonSerialized] bool m_Started;
		[NonSerialized] float m_Time;
		[NonSerialized] int m_Emitted;

		public float duration { get { return m_Duration; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool enableEmission { get { return m_EnableEmission; } set { m_EnableEmission = value; } }
		public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
		public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
		public float startDelay { get { return m_StartDelay; } set { m_StartDelay = value; } }
		public float startRotation { get { return m_StartRotation; } set { m_StartRotation = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public float gravityModifier { get { return m_GravityModifier; } set { m_GravityModifier = value; } }
		public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
		public ParticleSystemSimulationSpace simulationSpace { get { return m_SimulationSpace; } set { m_SimulationSpace = value; } }

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public bool isPaused { get { return m_Paused; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public int particleCount { get { return m_Playing ? Mathf.Max(m_Emitted, m_EnableEmission ? Mathf.CeilToInt(Mathf.Min(m_Time, m_StartLifetime) * m_EmissionRate) : 0) : 0; } }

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
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) if (p.m_Playing) p.m_Paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) p.m_Emitted = 0; }
		public void Emit(int count) { m_Emitted += count; if (!m_Playing) { m_Playing = true; m_Time = 0f; } }
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren, bool restart) { foreach (ParticleSystem p in Targets(withChildren)) { if (restart) p.m_Time = 0f; p.m_Time += t; p.m_Playing = true; p.m_Paused = true; } }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) if (p.m_Playing) return true; return false; }

		internal override void EngineFrame(float deltaTime)
		{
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

	public class ParticleEmitter : Component
	{
		[SerializeField] bool m_Emit = true;
		[SerializeField] float m_MinEmission = 10f;
		[SerializeField] float m_MaxEmission = 10f;
		public bool emit { get { return m_Emit; } set { m_Emit = value; } }
		public float minEmission { get { return m_MinEmission; } set { m_MinEmission = value; } }
		public float maxEmission { get { return m_MaxEmission; } set { m_MaxEmission = value; } }
		public int particleCount { get { return 0; } }
		public void Emit() { }
		public void Emit(int count) { }
		public void ClearParticles() { }
	}

	public class ParticleAnimator : Component
	{
		[SerializeField] bool m_Autodestruct;
		public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
	}
}
