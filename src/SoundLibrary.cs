using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound banks by name (SoundBank elements of SoundEvents.xml). A lookup gives the bank's next clip;
/// a name with no bank is loaded as a single clip.
/// </summary>
public class SoundLibrary
{
	private Dictionary<string, SoundBank> _banks = new Dictionary<string, SoundBank>();

	public void AddBank(SoundBank bank)
	{
		_banks[bank.name] = bank;
	}

	public AudioClip GetSoundFromLibrary(string soundName)
	{
		if (string.IsNullOrEmpty(soundName)) return null;

		SoundBank bank;
		if (_banks.TryGetValue(soundName, out bank))
		{
			return bank.GetRandomClip();
		}
		return Resources.Load(soundName, typeof(AudioClip)) as AudioClip;
	}
}
