// The player's `show` command: what a person would see on screen, and the running game's state.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Show writes to the console, one line per fact, for the scene, the UI panels, the map, the game,
/// the rhino and its foes, the score and the save.
/// </summary>
public static class Show
{
	public static void Print()
	{
		Console.WriteLine("== scene: " + Application.loadedLevelName + "  (time " + Time.realtimeSinceStartup.ToString("0.00") + "s)");
		// Only active objects with a UIPanel are listed. GetComponentsInChildren also searches
		// nested objects, so the texts, buttons and lists of a panel inside another panel print
		// under both panels.
		foreach (GameObject go in Host.AllGameObjects.Where(g => g.activeInHierarchy && g.GetComponent<UIPanel>() != null))
		{
			var texts = new StringBuilder();
			foreach (SpriteText text in go.GetComponentsInChildren<SpriteText>())
			{
				if (!string.IsNullOrEmpty(text.Text)) texts.Append(" [" + text.name + ": " + text.Text + "]");
			}
			Console.WriteLine("panel: " + go.name + texts);
			var buttons = go.GetComponentsInChildren<AutoSpriteControlBase>().Select(b => b.name + (b.controlIsEnabled ? "" : " (off)"));
			if (buttons.Any()) Console.WriteLine("  buttons: " + string.Join(", ", buttons));
			foreach (UIScrollList list in go.GetComponentsInChildren<UIScrollList>())
			{
				// Empty lists are skipped before SnappedItem is read. The index is shown counting
				// from one, and ScrollPosition is scaled by 100: 0.5 prints as "50%".
				if (list.Count > 0) Console.WriteLine("  " + list.name + ": item " + (list.SnappedItem.Index + 1) + " of " + list.Count + ", at " + (list.ScrollPosition * 100).ToString("0") + "%");
			}
		}
		LevelButton[] levelButtons = UnityEngine.Object.FindObjectsOfType(typeof(LevelButton)).Cast<LevelButton>().ToArray();
		if (levelButtons.Length > 0 && GameObject.Find("Map") != null)
		{
			// Each name drops " Button": "Level 3 Button" prints as "Level 3". It is marked
			// selected when button.Value is true, and open or locked by controlIsEnabled.
			Console.WriteLine("map: " + string.Join(", ", levelButtons.Select(b => b.name.Replace(" Button", "") + (b.button.Value ? " (selected)" : "") + (b.button.controlIsEnabled ? " open" : " locked"))));
		}
		if (GUI.lastFrameButtons.Count > 0) Console.WriteLine("gui buttons: " + string.Join(" | ", GUI.lastFrameButtons));
		// Newlines become " / " so each label stays on one console line. Empty labels are skipped.
		foreach (string label in GUI.lastFrameLabels.Where(l => !string.IsNullOrEmpty(l))) Console.WriteLine("gui label: " + label.Replace("\n", " / "));
		if (GameController.hasInstance)
		{
			Console.WriteLine("game: " + GameController.instance.stateMachine.state);
		}
		// The rhino, actor, sound and camera lines print only while a Rhino exists. The time scale
		// is shown only when it is not 1.
		Rhino rhino = UnityEngine.Object.FindObjectOfType(typeof(Rhino)) as Rhino;
		if (rhino != null)
		{
			Console.WriteLine("rhino: " + rhino.stateMachine.state + " at " + rhino.transform.position + ", health " + rhino.healthPoints + "/" + rhino.maxHealthPoints
				+ (rhino.currentHornbill != null ? ", riding the hornbill" : "") + (Time.timeScale != 1f ? ", time scale " + Time.timeScale.ToString("0.00") : ""));
			var actors = UnityEngine.Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>().Select(e => e.name + " " + e.stateMachine.state)
				.Concat(UnityEngine.Object.FindObjectsOfType(typeof(TruckBoss)).Cast<TruckBoss>().Select(t => "Truck " + t.stateMachine.state + " (hit points " + t.hitPoints + ")"))
				.Concat(UnityEngine.Object.FindObjectsOfType(typeof(JeepBoss)).Cast<JeepBoss>().Select(j => "Jeep " + j.stateMachine.state))
				.Concat(UnityEngine.Object.FindObjectsOfType(typeof(Hornbill)).Cast<Hornbill>().Select(h => "Hornbill " + h.stateMachine.state));
			if (actors.Any()) Console.WriteLine("poachers: " + string.Join(", ", actors));
			// Only sources that are playing and have a clip are listed, by clip name.
			var sounds = UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name);
			if (sounds.Any()) Console.WriteLine("sounds: " + string.Join(", ", sounds));
			if (GameController.hasInstance) Console.WriteLine("camera at " + GameController.instance.gameCamera.transform.position);
		}
		if (ScoreController.hasInstance)
		{
			ScoreController score = ScoreController.instance;
			Console.WriteLine("score: coins " + score.coinsCollected + ", crates " + score.cratesDestroyed + ", poachers " + score.poachersKilled + "/" + score.numberOfPoachers);
		}
		SaveSettings.RhinoSave save = SaveSettings.rhinoSave;
		// A null saveInfo counts as empty, and null entries are skipped. Only completed levels are
		// listed, and "none" prints when there are none.
		var levels = string.Join(", ", (save.saveInfo ?? new SaveSettings.LevelSaveInfo[0])
			.Where(i => i != null && i.completed)
			.Select(i => i.levelName + " (coins " + i.coinsCollected + ", poachers " + i.poachersKilled + ", stars " + i.starRating + ")"));
		Console.WriteLine("save: sound " + (save.soundOn ? "on" : "off") + ", donated " + save.totalDonated + ", completed: " + (levels.Length > 0 ? levels : "none"));
	}
}
