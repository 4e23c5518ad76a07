using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstPlayGoesToTheTutorialThenACompletedTutorialToTheMenu()
	{
		string save = GameRun.Start();
		Host.RunSeconds(6);
		Assert.Equal("Tutorial", Application.loadedLevelName);

		// The tutorial's first level completed through the game's own save call; a second run.
		SaveSettings.SaveLevelCompletion(ScriptableObjectSingleton<LevelSettings>.instance.worlds[0].levels[0], 3, 1, 2);
		PlayerPrefs.Save();
		GameRun.Restart(save);
		Host.RunSeconds(6);
		Assert.Equal("newMainMenu", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("FIRST_TIME_PLAY", 1));
	}
}
