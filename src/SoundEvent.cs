using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// A named sound event read from SoundEvents.xml: the element's tag names the subclass, its
/// attributes set the fields. FireEvent does the event's work and returns the id of what it
/// started, or -1.
/// </summary>
public class SoundEvent
{
	public string name = string.Empty;
	public string soundName = string.Empty;
	public AudioClip clip;
	public float volume = 1.0f;

	/// <summary>
	/// Channels by sound id, shared by all events so a stop event finds what its start event began.
	/// </summary>
	protected static Dictionary<int, AudioChannel> _channelRefs = new Dictionary<int, AudioChannel>();

	/// <summary>
	/// Sound banks by name; null when the data file defines none.
	/// </summary>
	public static SoundLibrary library;

	static int _lastSoundID = 0;

	/// <summary>
	/// Unique and increasing, never 0 or -1.
	/// </summary>
	public static int GetSoundID()
	{
		return ++_lastSoundID;
	}

	public static AudioChannel GetChannel(int id)
	{
		AudioChannel channel;
		return _channelRefs.TryGetValue(id, out channel) ? channel : null;
	}

	/// <summary>
	/// Does the event's work; returns the id of what it started, else -1.
	/// </summary>
	public virtual int FireEvent(int id)
	{
		return -1;
	}

	public void Deserialize(XmlNode node)
	{
		foreach (XmlAttribute attr in node.Attributes)
		{
			DeserializeAttribute(attr);
		}
		if (clip == null && soundName != string.Empty)
		{
			clip = Resources.Load(soundName, typeof(AudioClip)) as AudioClip;
		}
	}

	protected virtual void DeserializeAttribute(XmlAttribute attr)
	{
		switch (attr.Name)
		{
		case "name":
			name = attr.Value;
			break;

		case "soundName":
			soundName = attr.Value;
			break;

		case "volume":
			volume = Convert.ToSingle(attr.Value, CultureInfo.InvariantCulture);
			break;
		}
	}

	/// <summary>
	/// Floats from a list separated by commas or spaces, e.g. "0.9, 1.1".
	/// </summary>
	public float[] GetFloatValues(string text)
	{
		string[] parts = text.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			values[i] = Convert.ToSingle(parts[i], CultureInfo.InvariantCulture);
		}
		return values;
	}
}
