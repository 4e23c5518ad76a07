using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the named sound events from Resources/SoundEvents.xml on Awake and fires them by name.
/// Each element's tag is the event's class (PlaySFXEvent, StartMusicEvent, ...) and its attributes
/// the event's settings; SoundBank elements (name, sounds="a,b,c") fill SoundEvent.library.
/// </summary>
public class SoundController : SingletonBehaviour<SoundController>
{
	private Dictionary<string, SoundEvent> _events = new Dictionary<string, SoundEvent>();

	public override void Awake()
	{
		base.Awake();
		if (_instance == this)
		{
			LoadEvents();
		}
	}

	private void LoadEvents()
	{
		var asset = Resources.Load("SoundEvents", typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			DebugUtils.LogError("Unable to find SoundEvents.xml in the Resources folder");
			return;
		}

		XmlDocument xDoc = new XmlDocument();
		xDoc.XmlResolver = null;
		xDoc.LoadXml(asset.text);

		foreach (XmlNode node in xDoc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element) continue;

			if (node.Name == "SoundBank")
			{
				AddBank(node);
				continue;
			}

			Type type = typeof(SoundEvent).Assembly.GetType(node.Name);
			if (type == null || !typeof(SoundEvent).IsAssignableFrom(type))
			{
				DebugUtils.LogWarning("Unknown sound event type: " + node.Name);
				continue;
			}

			SoundEvent soundEvent = (SoundEvent)Activator.CreateInstance(type);
			soundEvent.Deserialize(node);
			_events[soundEvent.name] = soundEvent;
		}
	}

	private void AddBank(XmlNode node)
	{
		SoundBank bank = new SoundBank();
		bank.name = node.Attributes["name"].Value;
		XmlAttribute sounds = node.Attributes["sounds"];
		string[] names = sounds != null ? sounds.Value.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
		bank._sounds = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			bank._sounds[i] = Resources.Load(names[i], typeof(AudioClip)) as AudioClip;
		}

		if (SoundEvent.library == null) SoundEvent.library = new SoundLibrary();
		SoundEvent.library.AddBank(bank);
	}

	/// <summary>
	/// Fires the named event with the id of an earlier one (for stops and fades). Returns the id of
	/// what it started, else -1; an unknown name or a missing controller does nothing.
	/// </summary>
	public static int FireEvent(string eventName, int id = -1)
	{
		if (!hasInstance || string.IsNullOrEmpty(eventName)) return -1;

		SoundEvent soundEvent;
		if (!instance._events.TryGetValue(eventName, out soundEvent))
		{
			DebugUtils.LogWarning("Unknown sound event: " + eventName);
			return -1;
		}
		return soundEvent.FireEvent(id);
	}

	/// <summary>
	/// The channel an id was started on, or null.
	/// </summary>
	public static AudioChannel GetAudioChannel(int id)
	{
		return SoundEvent.GetChannel(id);
	}
}
