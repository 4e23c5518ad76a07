// The player's typed commands, one per line: the input a person would give the Unity player.
using System;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	/// <summary>Runs one command line; returns false for quit.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
		case "wait":
			Host.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "frames":
			Host.RunFrames(int.Parse(words[1]));
			break;
		case "tap":
			Tap(rest);
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
			Host.Step();
			break;
		case "touch":
			Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
			break;
		case "swipe":
			Swipe(words[1]);
			break;
		case "send":
			Send(words);
			break;
		case "load":
			// Opens a scene by name, as a developer opens a prototype scene in the editor.
			Application.LoadLevel(rest);
			Host.Step();
			break;
		case "show":
			Show.Print();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Unknown command: " + words[0]);
			break;
		}
		return !Host.quitRequested;
	}

	/// <summary>Taps the EZ GUI control on the active object of that name, else an OnGUI button with that label.</summary>
	public static void Tap(string name)
	{
		foreach (GameObject go in Host.AllGameObjects)
		{
			if (go.name != name || !go.activeInHierarchy) continue;
			ITappable control = go.GetComponent<ITappable>();
			if (control != null)
			{
				Console.WriteLine("> tap " + name);
				control.Tap();
				Host.Step();
				return;
			}
		}
		Console.WriteLine("> tap " + name + " (GUI)");
		GUI.pendingTap = name;
		Host.Step();
	}

	public static void Touch(Vector2 position)
	{
		Input.AddTouch(position, TouchPhase.Began);
		Host.Step();
		Input.AddTouch(position, TouchPhase.Ended);
		Host.Step();
	}

	/// <summary>A swipe: a touch that moves a third of the screen over a few frames.</summary>
	public static void Swipe(string direction)
	{
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		Vector2 step = Vector2.zero;
		switch (direction)
		{
		case "up": step = new Vector2(0, Screen.height / 12f); break;
		case "down": step = new Vector2(0, -Screen.height / 12f); break;
		case "left": step = new Vector2(-Screen.width / 12f, 0); break;
		case "right": step = new Vector2(Screen.width / 12f, 0); break;
		default: Console.WriteLine("swipe up|down|left|right"); return;
		}
		Input.AddTouch(start, TouchPhase.Began);
		Host.Step();
		for (int i = 1; i <= 4; i++)
		{
			Input.AddTouch(start + step * i, TouchPhase.Moved);
			Host.Step();
		}
		Input.AddTouch(start + step * 4, TouchPhase.Ended);
		Host.Step();
	}

	/// <summary>send NAME MESSAGE [ARG]: pokes an object with a message.</summary>
	static void Send(string[] words)
	{
		GameObject target = GameObject.Find(words[1]);
		if (target == null)
		{
			Console.WriteLine("No object named " + words[1]);
			return;
		}
		if (words.Length > 3) target.SendMessage(words[2], words[3], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(words[2], SendMessageOptions.DontRequireReceiver);
		Host.Step();
	}
}
