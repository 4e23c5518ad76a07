// Test helper: a fresh engine and save for each test, started through the player's own code.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
	/// <summary>Resets the engine and the game's cached save, then starts the first scene on a new save folder.</summary>
	public static string Start(Action<string> prepareSave = null)
	{
		string folder = NewSave();
		prepareSave?.Invoke(folder);
		Program.Start(folder);
		return folder;
	}

	/// <summary>A second run of the player on the same save folder.</summary>
	public static void Restart(string folder)
	{
		PlayerPrefs.Save();
		Reset();
		Program.Start(folder);
	}

	static void Reset()
	{
		Host.Reset();
		typeof(SaveSettings).GetField("_rhinoSave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Starts the player and opens a level from the dev launcher, past its loading screen.</summary>
	public static void OpenLevel(int world, int level)
	{
		Start();
		LevelSettings.Level settings = ScriptableObjectSingleton<LevelSettings>.instance.worlds[world].levels[level];
		Commands.Execute("load MainMenu");
		Commands.Execute("tap [" + world + "-" + level + "] " + settings.title + " - " + settings.scene);
		Host.RunSeconds(5);
		Commands.Execute("tap Tap To Start");
		Host.RunSeconds(1);
	}

	public static string Text(string name) { return GameObject.Find(name).GetComponent<SpriteText>().Text; }

	public static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>A clean engine on a new, empty save folder, without loading a scene.</summary>
	public static string NewSave()
	{
		Reset();
		string folder = Path.Combine(Path.GetTempPath(), "rhino-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Host.prefsPath = Path.Combine(folder, "PlayerPrefs.json");
		return folder;
	}
}
