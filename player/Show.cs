// The player's `show` command: what a person would see on screen, and the running game's state.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Show
{
	public static void Print()
	{
		Console.WriteLine("== scene: " + Application.loadedLevelName + "  (time " + Time.realtimeSinceStartup.ToString("0.00") + "s)");
		foreach (GameObject go in Host.AllGameObjects.Where(g => g.activeInHierarchy && g.GetComponent<UIPanel>() != null))
		{
			var texts = new StringBuilder();
			foreach (SpriteText text in go.GetComponentsInChildren<SpriteText>())
			{
				if (!string.IsNullOrEmpty(text.Text)) texts.Append(" [" + text.name + ": " + text.Text + "]");
			}
			Console.WriteLine("panel: " + go.name + texts);
		}
		if (GameController.hasInstance)
		{
			Console.WriteLine("game: " + GameController.instance.stateMachine.state);
		}
		Rhino rhino = UnityEngine.Object.FindObjectOfType(typeof(Rhino)) as Rhino;
		if (rhino != null)
		{
			Console.WriteLine("rhino: " + rhino.stateMachine.state + " at " + rhino.transform.position);
		}
		if (ScoreController.hasInstance)
		{
			ScoreController score = ScoreController.instance;
			Console.WriteLine("score: coins " + score.coinsCollected + ", crates " + score.cratesDestroyed + ", poachers " + score.poachersKilled + "/" + score.numberOfPoachers);
		}
		SaveSettings.RhinoSave save = SaveSettings.rhinoSave;
		var levels = string.Join(", ", (save.saveInfo ?? new SaveSettings.LevelSaveInfo[0])
			.Where(i => i != null && i.completed)
			.Select(i => i.levelName + " (coins " + i.coinsCollected + ", poachers " + i.poachersKilled + ", stars " + i.starRating + ")"));
		Console.WriteLine("save: sound " + (save.soundOn ? "on" : "off") + ", donated " + save.totalDonated + ", completed: " + (levels.Length > 0 ? levels : "none"));
	}
}
