/*
 * Keeps one typed value per PlayerPrefs key and caches it in memory, so reads through the implicit
 * conversion never touch PlayerPrefs. The base constructor loads the stored value through the
 * subclass's GetPlayerPref, or writes the default when the key is absent. Every Set updates the
 * cache first and then storage through SetPlayerPref, and each subclass only chooses how its type
 * maps onto PlayerPrefs' int, float or string slots.
 */
using UnityEngine;
using System;

namespace Framework
{
	public abstract class GameSetting<T>
	{
		protected string _key;
		protected T _defaultValue;
		T _cachedValue;

		public T defaultValue { get { return _defaultValue; } }

		/// <summary>
		/// Returns the cache, so a change made directly to PlayerPrefs under the same key is not
		/// seen until a new instance is built.
		/// </summary>
		public static implicit operator T(GameSetting<T> setting) { return setting._cachedValue; }

		protected abstract void SetPlayerPref(T newValue);
		protected abstract T GetPlayerPref();

        public GameSetting(string key, T defaultValue)
		{
			// _key and _defaultValue must be set before the check below, because the subclass
			// overrides called from this constructor read them, and the enum subclass also reads
			// _defaultValue.
			_key = key;
			_defaultValue = defaultValue;
			if (PlayerPrefs.HasKey(_key))
			{
				_cachedValue = GetPlayerPref();
			}
			else
			{
				_cachedValue = _defaultValue;
				// Writing the default here means the key exists after construction, so a later
				// instance with the same key takes the stored branch.
				Set(_cachedValue);
			}
		}

		public void Reset()
		{
			Set(_defaultValue);
		}

		public void Set(T newValue)
		{
			_cachedValue = newValue;
			SetPlayerPref(newValue);
		}

		public override string ToString()
		{
			return _cachedValue.ToString();
		}
	}

	public class GameSettingBool : GameSetting<bool>
	{
		public GameSettingBool(string key, bool defaultValue): base(key, defaultValue) { }
		protected override void SetPlayerPref(bool newValue) { PlayerPrefs.SetInt(_key, newValue?1:0); }
		/// <summary>
		/// Any nonzero stored int reads as true, matching the 1/0 written above.
		/// </summary>
		protected override bool GetPlayerPref() { return PlayerPrefs.GetInt(_key) != 0; }
	}

	public class GameSettingInt : GameSetting<int>
	{
		public GameSettingInt(string key, int defaultValue): base(key, defaultValue) { }
		protected override void SetPlayerPref(int newValue) { PlayerPrefs.SetInt(_key, newValue); }
		protected override int GetPlayerPref() { return PlayerPrefs.GetInt (_key); }
	}

	public class GameSettingFloat : GameSetting<float>
	{
		public GameSettingFloat(string key, float defaultValue): base(key, defaultValue) { }
		protected override void SetPlayerPref(float newValue) { PlayerPrefs.SetFloat(_key, newValue); }
		protected override float GetPlayerPref() { return PlayerPrefs.GetFloat(_key); }
	}

	public class GameSettingString: GameSetting<string>
	{
		public GameSettingString(string key, string defaultValue): base(key, defaultValue) { }
		protected override void SetPlayerPref(string newValue) { PlayerPrefs.SetString(_key, newValue); }
		protected override string GetPlayerPref() { return PlayerPrefs.GetString(_key); }
	}

	public class GameSettingEnum<E>: GameSetting<E> where E : struct, IConvertible
	{
		public GameSettingEnum(string key, E defaultValue): base(key, defaultValue) { }

		protected override void SetPlayerPref(E newValue)
		{
			int value = EnumToInt(newValue);
			PlayerPrefs.SetInt(_key, value);
		}

		/// <summary>
		/// Stores the member's position in Enum.GetValues, which is ordered by underlying value,
		/// not the value itself: for members A = 5 and B = 10, B is saved as 1. A value that is not
		/// a declared member gives -1, which GetPlayerPref later replaces with the default.
		/// </summary>
		int EnumToInt(E val)
		{
			Array values = Enum.GetValues(typeof(E));
			return Array.IndexOf(values, val);
		}

		protected override E GetPlayerPref()
		{	
			Array values = Enum.GetValues(typeof(E));
			int defaultValue = EnumToInt(_defaultValue);
			int value = PlayerPrefs.GetInt(_key, defaultValue);
			// An index outside the members is replaced by the default, both here and in
			// PlayerPrefs.
			if (value >= 0 && value < values.Length)
			{
				return (E)values.GetValue(value);
			}
			SetPlayerPref(_defaultValue);
			return _defaultValue;
		}
	}

	public class GameSettingDate: GameSetting<DateTime>
	{
		public GameSettingDate(string key, DateTime defaultValue): base(key, defaultValue) { }
		protected override void SetPlayerPref(DateTime newValue) { PlayerPrefs.SetString(_key, newValue.ToString()); }

		protected override DateTime GetPlayerPref()
		{
			DateTime result;
			// The date is written with the current culture's ToString format and read back with
			// TryParse; if parsing fails the current time is returned, not _defaultValue.
			if (DateTime.TryParse(PlayerPrefs.GetString(_key), out result))
				return result;
			return DateTime.Now;
		}
	}
}
