// Playing a level, run from the player: the level flow, controls, pickups, the end of a level, pause
// and retry, story comics and the scene dressing.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

public class LevelTests
{
	static GameController Game { get { return GameController.instance; } }
	static Rhino Player { get { return GameController.instance.player; } }


	/// <summary>Skips to the level's end: the rhino plays its end sequence, the camera on it, until the
	/// sequence's animation event ends the level.</summary>
	static void EndSequence(Rhino.State sequence)
	{
		Commands.Execute("tap Skip Level");
		Host.RunSeconds(4);
		Assert.Equal(sequence, Player.stateMachine.state);
		Assert.True(Mathf.Abs(Game.gameCamera.transform.position.x - Player.transform.position.x) < 3f);
		Host.RunSeconds(1.5f);
		Assert.Equal(GameController.State.Finish, Game.stateMachine.state);
		Assert.True(Mathf.Abs(Game.gameCamera.transform.position.x - Player.transform.position.x) < 3f);
	}

	static float LevelX { get { return LevelTransition.instance.levelObject.transform.position.x; } }

	[Fact]
	public void LevelRunsFromTheStartScreenToTheNextLevelStreamedIn()
	{
		OpenLevel(1, 0);
		Assert.Equal(GameController.State.Start, Game.stateMachine.state);
		Assert.Equal("First Steps", Text("Title"));
		Assert.Equal("50", Text("Coin Total"));
		Play();
		// Swipes alone: a charge into the first poacher, a slide under the shot into the gunman, a jump over the
		// poison, charges into the runner and the grenade thrower, jumps over the trap and obstacle, the spikes and
		// the pit; the camp smash's animation event ends the level.
		At("13.4 swipe right", "15.9 swipe down", "18.5 swipe up", "21.2 swipe right", "22.9 swipe right", "26.9 swipe up",
			"28.95 swipe up", "32.5 swipe up", "43");
		Assert.Equal(GameController.State.Finish, Game.stateMachine.state);
		Assert.Equal(3, Player.healthPoints);
		Commands.Execute("touch");
		Host.RunSeconds(1);
		Assert.Equal("COOL.....", Text("Rating Text"));
		Commands.Execute("tap Continue");
		Host.RunSeconds(2);
		Assert.Equal("Level_1_1", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Loading Panel"));
		Assert.Equal(GameController.State.Start, Game.stateMachine.state);
		Assert.Equal("Dusty Trail", Text("Title"));
		Assert.Equal("50", Text("Coin Total"));
		// The streamed level brings its own background, in view where the rhino starts it.
		Assert.Contains(Object.FindObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>(),
			r => r.name.StartsWith("Background Tile") && Mathf.Abs(r.transform.position.x - Game.gameCamera.transform.position.x) < 30f);
		SaveSettings.LevelSaveInfo saved = SaveSettings.rhinoSave.saveInfo.First(i => i != null && i.levelName == "Level_1_1");
		Assert.True(saved.completed);
		Assert.Equal(1, saved.starRating);
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void ALoadAndACacheAskedForWhileThePiecesLoadRunInTurn()
	{
		Start();
		Commands.Execute("load Level_1_1");
		Assert.True(LevelTransition.instance.isLoading);
		LevelTransition.instance.LoadLevel("Level_1_1");
		LevelTransition.instance.CacheLevel("Level_1_2");
		Host.RunSeconds(3);
		Assert.False(LevelTransition.instance.isLoading);
		Assert.NotNull(GameObject.Find("Next Level"));
	}

	[Fact]
	public void KeysAndSwipesJumpSlideAndCharge()
	{
		OpenLevel(1, 0);
		Play();
		Commands.Execute("key UpArrow");
		Host.RunSeconds(0.1f);
		Assert.Equal(Rhino.State.Jumping, Player.stateMachine.state);
		Host.RunSeconds(2);
		Assert.Equal(Rhino.State.Running, Player.stateMachine.state);
		Commands.Execute("swipe down");
		Assert.Equal(Rhino.State.Sliding, Player.stateMachine.state);
		Host.RunSeconds(1.5f);
		Commands.Execute("swipe right");
		Assert.Equal(Rhino.State.Charging, Player.stateMachine.state);
	}

	[Fact]
	public void CoinsAndCratesScoreAndAChargeBreaksTheObstacle()
	{
		OpenLevel(1, 0);
		Play();
		Host.RunSeconds(15);
		Assert.True(ScoreController.instance.coinsCollected > 0);
		Assert.Equal(ScoreController.instance.coinsCollected.ToString(), Text("Coins"));
		Host.SetField(GameObject.Find("Crate").GetComponent<BreakableObstacle>(), "_destroyEffect", null);
		Player.transform.position = new Vector3(LevelX + 140f, 0f, -1f);
		Host.RunSeconds(2);
		Assert.Equal(1, ScoreController.instance.cratesDestroyed);
		Assert.False(GameObject.Find("Crate").collider.enabled);
		Player.transform.position = new Vector3(LevelX + 185f, 0f, -1f);
		Commands.Execute("key RightArrow");
		Host.RunSeconds(2);
		Assert.False(GameObject.Find("Obstacle").collider.enabled);
		Assert.True(Player.transform.position.x > LevelX + 196f);
	}

	[Fact]
	public void TheFlowerSequenceEndsLevel_4_2()
	{
		OpenLevel(4, 1);
		Play();
		EndSequence(Rhino.State.FlowerSequence);
		// Each world has its own light.
		Assert.NotEqual(ScriptableObjectSingleton<LevelSettings>.instance.worlds[1].levels[0].levelTintColor, LightSettings.instance.globalTintColor);
	}

	[Fact]
	public void PauseResumeSoundQuickRetryAndBackToMenu()
	{
		OpenLevel(1, 0);
		Play();
		Commands.Execute("tap Pause");
		float x = Player.transform.position.x;
		Host.RunSeconds(1);
		Assert.Equal(x, Player.transform.position.x);
		Commands.Execute("tap Sound On");
		Assert.False(SaveSettings.rhinoSave.soundOn);
		Commands.Execute("tap Resume");
		Host.RunSeconds(1);
		Assert.True(Player.transform.position.x > x);
		Commands.Execute("tap Pause");
		Commands.Execute("tap Restart");
		Host.RunSeconds(2);
		Assert.Equal(GameController.State.Running, Game.stateMachine.state);
		Assert.Equal(1f, Time.timeScale);
		// The results screen after a quick retry tallies the level's poachers.
		EndSequence(Rhino.State.SmashCamp);
		Commands.Execute("touch");
		Host.RunSeconds(1);
		Assert.Equal(0, Host.exceptionCount);
		Commands.Execute("tap Menu");
		Host.RunSeconds(3);
		Assert.Equal("newMainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AnOpeningComicCarriesOnIntoTheRunWithItsPoachersCounted()
	{
		OpenLevel(3, 0);
		Assert.Equal(GameController.State.DisplayComic, Game.stateMachine.state);
		for (int i = 0; i < 10 && Game.stateMachine.state == GameController.State.DisplayComic; i++)
		{
			Host.RunSeconds(1);
			Commands.Execute("tap Comic Next(Clone)");
		}
		Host.RunSeconds(1);
		Assert.Equal(GameController.State.Running, Game.stateMachine.state);
		Assert.True(ScoreController.instance.numberOfPoachers > 0);
	}

	[Fact]
	public void TheCameraFollowsAndTheLevelIsTinted()
	{
		OpenLevel(1, 0);
		Play();
		float camera = Game.gameCamera.transform.position.x;
		Host.RunSeconds(3);
		Assert.True(Game.gameCamera.transform.position.x > camera + 10f);
		Assert.True(Mathf.Abs(Game.gameCamera.transform.position.x - Player.transform.position.x) < 5f);
		// The light blends from the last world's tint at the level's start to this world's at its end.
		Assert.Equal(SessionController.instance.previousLevel.levelTintColor, LightSettings.instance.globalTintColor);
		Commands.Execute("tap Skip Level");
		Host.RunSeconds(1);
		Color tint = SessionController.instance.currentLevel.levelTintColor;
		Assert.True(Mathf.Abs(LightSettings.instance.globalTintColor.b - tint.b) < 0.02f);
	}
}
