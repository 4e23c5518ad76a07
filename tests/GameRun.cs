// Test helper: a fresh engine and save for each test, started through the player's own code.
using System;
using System.Globalization;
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

	static float _playTime;

	static float sincePlay { get { return Time.realtimeSinceStartup - _playTime; } }

	/// <summary>Taps Play on the level's start screen and runs a second.</summary>
	public static void Play()
	{
		_playTime = Time.realtimeSinceStartup;
		Commands.Execute("tap Play");
		Host.RunSeconds(1);
	}

	/// <summary>Types each "T command" T seconds after Play was tapped, as a player times it ("T" alone runs to T).</summary>
	public static void At(params string[] steps) { At(null, steps); }

	/// <summary>At, calling eachFrame after every frame it runs.</summary>
	public static void At(Action eachFrame, params string[] steps)
	{
		foreach (string step in steps)
		{
			string[] parts = step.Split(new[] { ' ' }, 2);
			for (float until = float.Parse(parts[0], CultureInfo.InvariantCulture); sincePlay < until - 1e-4f && !Host.quitRequested; )
			{
				Host.Step();
				eachFrame?.Invoke();
			}
			if (parts.Length > 1) Commands.Execute(parts[1]);
		}
	}

	/// <summary>Charges the given number of times, one charge every 1.8 seconds.</summary>
	public static void Charges(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Commands.Execute("swipe right");
			Host.RunSeconds(1.6f);
		}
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
