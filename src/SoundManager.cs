using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays effects and music on AudioSources kept on child objects, one per channel, reused once
/// idle. SoundLevel scales effects and registered external sources, MusicLevel scales music.
/// Music fades run in real time, so they go on while the game is paused.
/// </summary>
public class SoundManager : SingletonBehaviour<SoundManager>
{
	private class Fade
	{
		public AudioChannel channel;
		public float from, to, startTime, length;
		public bool keepAfterFade;
	}

	private float _soundLevel = 1.0f;
	private float _musicLevel = 1.0f;

	// The pooled sources, each with the channel it was last handed out on.
	private Dictionary<AudioSource, AudioChannel> _owners = new Dictionary<AudioSource, AudioChannel>();
	private List<AudioChannel> _music = new List<AudioChannel>();
	private List<Fade> _fades = new List<Fade>();

	// External sources with the volume they had when registered.
	private Dictionary<AudioSource, float> _externalSources = new Dictionary<AudioSource, float>();
	// Channel and external sources held by PauseAllEffects.
	private List<AudioSource> _paused = new List<AudioSource>();

	public float SoundLevel
	{
		get { return _soundLevel; }
		set
		{
			_soundLevel = value;
			ApplyLevels();
		}
	}

	public float MusicLevel
	{
		get { return _musicLevel; }
		set
		{
			_musicLevel = value;
			ApplyLevels();
		}
	}

	public AudioChannel PlaySoundAt(AudioClip clip, Vector3 position, float volume, float pitch = 1.0f, bool loop = false)
	{
		if (clip == null) return null;

		AudioChannel channel = GetFreeChannel();
		channel.m_source.transform.position = position;
		StartChannel(channel, clip, volume, pitch, loop);
		return channel;
	}

	/// <summary>
	/// Starts at startVolume and fades to endVolume over fadeTime seconds.
	/// </summary>
	public AudioChannel PlayMusic(AudioClip clip, float startVolume, float endVolume, float fadeTime, bool loop)
	{
		if (clip == null) return null;

		AudioChannel channel = GetFreeChannel();
		_music.Add(channel);
		StartChannel(channel, clip, startVolume, 1.0f, loop);
		FadeMusic(channel, endVolume, fadeTime, true);
		return channel;
	}

	/// <summary>
	/// Fades the channel's volume to target over time seconds (replacing any fade it had); with
	/// keepAfterFade false the channel is stopped when the fade ends.
	/// </summary>
	public void FadeMusic(AudioChannel channel, float target, float time, bool keepAfterFade)
	{
		if (channel == null || channel.m_source == null) return;

		RemoveFade(channel);
		Fade fade = new Fade();
		fade.channel = channel;
		fade.from = channel.m_volume;
		fade.to = target;
		fade.startTime = Time.realtimeSinceStartup;
		fade.length = time;
		fade.keepAfterFade = keepAfterFade;
		_fades.Add(fade);
		UpdateFade(fade);
	}

	public void StopChannel(AudioChannel channel)
	{
		if (channel == null) return;

		RemoveFade(channel);
		_music.Remove(channel);
		if (channel.m_source != null)
		{
			channel.m_source.Stop();
			_paused.Remove(channel.m_source);
		}
		// A stopped channel lets go of its source, so a stale id cannot reach the next sound on it.
		channel.m_source = null;
	}

	public void PauseAllEffects()
	{
		foreach (AudioChannel channel in _owners.Values)
		{
			if (!_music.Contains(channel)) Pause(channel.m_source);
		}
		foreach (AudioSource source in _externalSources.Keys)
		{
			Pause(source);
		}
	}

	private void Pause(AudioSource source)
	{
		if (source != null && source.isPlaying)
		{
			source.Pause();
			_paused.Add(source);
		}
	}

	public void ResumeAllEffects()
	{
		foreach (AudioSource source in _paused)
		{
			if (source != null) source.Play();
		}
		_paused.Clear();
	}

	/// <summary>
	/// Stops the effects held by PauseAllEffects instead of resuming them.
	/// </summary>
	public void CancelPausedEffects()
	{
		foreach (AudioSource source in _paused)
		{
			if (source != null) source.Stop();
		}
		_paused.Clear();
	}

	public void RegisterExternalSource(AudioSource source)
	{
		if (source == null || _externalSources.ContainsKey(source)) return;

		_externalSources[source] = source.volume;
		source.volume *= _soundLevel;
	}

	public void DeregisterExternalSource(AudioSource source)
	{
		if (source == null) return;

		_externalSources.Remove(source);
		_paused.Remove(source);
	}

	private void Update()
	{
		foreach (Fade fade in _fades.ToArray())
		{
			UpdateFade(fade);
		}
	}

	private void UpdateFade(Fade fade)
	{
		float t = fade.length > 0f ? (Time.realtimeSinceStartup - fade.startTime) / fade.length : 1f;
		fade.channel.m_volume = Mathf.Lerp(fade.from, fade.to, t);
		ApplyVolume(fade.channel);

		if (t >= 1f)
		{
			_fades.Remove(fade);
			if (!fade.keepAfterFade) StopChannel(fade.channel);
		}
	}

	private void RemoveFade(AudioChannel channel)
	{
		_fades.RemoveAll(delegate(Fade fade) { return fade.channel == channel; });
	}

	private void StartChannel(AudioChannel channel, AudioClip clip, float volume, float pitch, bool loop)
	{
		AudioSource source = channel.m_source;
		source.clip = clip;
		source.pitch = pitch;
		source.loop = loop;
		channel.m_volume = volume;
		ApplyVolume(channel);
		source.Play();
	}

	private void ApplyVolume(AudioChannel channel)
	{
		if (channel.m_source != null)
			channel.m_source.volume = channel.m_volume * (_music.Contains(channel) ? _musicLevel : _soundLevel);
	}

	private void ApplyLevels()
	{
		foreach (AudioChannel channel in _owners.Values)
		{
			ApplyVolume(channel);
		}
		foreach (KeyValuePair<AudioSource, float> external in _externalSources)
		{
			if (external.Key != null) external.Key.volume = external.Value * _soundLevel;
		}
	}

	/// <summary>
	/// A new channel on an idle pooled source (not playing and not held paused), or on a new one.
	/// </summary>
	private AudioChannel GetFreeChannel()
	{
		AudioSource free = null;
		foreach (KeyValuePair<AudioSource, AudioChannel> owner in _owners)
		{
			if (!owner.Key.isPlaying && !_paused.Contains(owner.Key))
			{
				free = owner.Key;
				StopChannel(owner.Value);
				break;
			}
		}

		if (free == null)
		{
			GameObject child = new GameObject("Sound Channel " + _owners.Count);
			child.transform.parent = transform;
			free = child.AddComponent<AudioSource>();
			free.playOnAwake = false;
		}

		AudioChannel channel = new AudioChannel();
		channel.m_source = free;
		_owners[free] = channel;
		return channel;
	}
}
