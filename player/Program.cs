// The player: does the Unity player's part for the game on the engine stand-in. It builds the
// scenes the game loads by name, starts the first one, steps frames and reads typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string saveFolder = "save";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--save") saveFolder = args[i + 1];
		}
		Start(saveFolder);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Commands.Execute(line)) break;
		}
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Sets the save folder, registers the scenes and stand-ins, and loads the first scene.</summary>
	public static void Start(string saveFolder)
	{
		Directory.CreateDirectory(saveFolder);
		Host.prefsPath = Path.Combine(saveFolder, "PlayerPrefs.json");
		Host.debugBuild = true;
		AndroidStandIns.RegisterAll();
		Scenes.RegisterAll();
		Host.LoadFirstScene(Scenes.First);
	}
}
