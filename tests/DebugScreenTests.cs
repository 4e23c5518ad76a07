// The debug and development screens, run from the player: the dev level launcher and the prototypes.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

public class DebugScreenTests
{
	/// <summary>
	/// Starts a fresh player and loads the scene by command, so every test fails here if the scene
	/// does not load within half a second or an exception is logged.
	/// </summary>
	static void Open(string scene)
	{
		GameRun.Start();
		Commands.Execute("load " + scene);
		Host.RunSeconds(0.5f);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void EachDevLauncherButtonLoadsItsLevel()
	{
		Open("MainMenu");
		LevelSettings.World[] worlds = ScriptableObjectSingleton<LevelSettings>.instance.worlds;
		// Launcher buttons are named "[world-level] title - scene", so world 1 level 0 gives
		// "[1-0] First Steps - Level_1_1".
		for (int i = 0; i < worlds.Length; i++)
		{
			for (int j = 0; j < worlds[i].levels.Length; j++)
			{
				// Loads the launcher again before every tap, because the previous tap has left it
				// for a level.
				Commands.Execute("load MainMenu");
				Commands.Execute("tap [" + i + "-" + j + "] " + worlds[i].levels[j].title + " - " + worlds[i].levels[j].scene);
				Host.RunSeconds(1);
				Assert.Equal(worlds[i].levels[j].scene, Application.loadedLevelName);
				// The loading screen waits for its tap before the launcher draws again.
				for (int f = 0; f < 900 && LoadController.instance.isLoading; f++)
				{
					// Taps the prompt when it is there and otherwise steps one frame, for at most
					// 900 frames, so a loading screen that never finishes ends the loop instead of
					// hanging the test.
					if (GameObject.Find("Tap To Start") != null) Commands.Execute("tap Tap To Start");
					else Host.Step();
				}
			}
		}
	}

	[Fact]
	public void TheMarketingCameraKeyPausesAndTakesOverTheViewUntilPressedAgain()
	{
		Open("MainMenu");
		Camera devCamera = GameObject.Find("Dev Camera").camera;
		// The same key toggles: the first press stops time and swaps to the marketing camera, the
		// second restores a time scale of 1 and the dev camera.
		Commands.Execute("key Alpha0");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("Marketing Camera").camera.enabled);
		Assert.False(devCamera.enabled);
		Commands.Execute("key Alpha0");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(devCamera.enabled);
	}

	[Fact]
	public void TheOldLevelSelectShowsALevelsDetailsAndLoadsIt()
	{
		Open("LevelSelect");
		Assert.False(Shown("Level Dialog"));
		Commands.Execute("tap World 1 Level 1");
		// Closing the first level's dialog must hide it before a second level is opened.
		Commands.Execute("tap Close");
		Host.RunSeconds(1);
		Assert.False(Shown("Level Dialog"));
		Commands.Execute("tap World 1 Level 2");
		Host.RunSeconds(2);
		Assert.Equal("Coins collected: 15", Text("Level Details"));
		Commands.Execute("tap Play Level");
		Host.RunSeconds(1);
		Assert.Equal("Level_1_2", Application.loadedLevelName);
	}

	[Fact]
	public void TheSlideshowPagesOnItsTimesAndStopsBackOnTheFirstPage()
	{
		Open("ComicSlideshow");
		Commands.Execute("tap Play");
		Host.RunSeconds(2.5f);
		// Page 1 lasts 2 seconds, as the reading after Stop shows, so at 2.5 seconds the second
		// page, of 3 seconds, is showing.
		Assert.Equal("Time: 0 / 3\nPage: 2 / 5", Text("Display Duration"));
		Commands.Execute("tap Stop");
		Host.RunSeconds(3);
		Assert.Equal("Time: 0 / 2\nPage: 1 / 5", Text("Display Duration"));
		Assert.Equal("1", GameObject.Find("Comic Page").renderer.material.mainTexture.name);
	}

	[Fact]
	public void TheComicScrollListsTheUnlockedPanelsAndMarksTheOneInView()
	{
		Open("ComicScroll");
		// "o" marks the panel in view among five, so two left swipes move it from the first to the
		// third.
		Assert.Equal("o....", Text("Progress Indicator"));
		Commands.Execute("swipe left");
		Commands.Execute("swipe left");
		Host.RunSeconds(0.5f);
		Assert.Equal("..o..", Text("Progress Indicator"));
	}

	[Fact]
	public void TheDonationPrototypesStepTheAmountAndAddToTheTotal()
	{
		Open("Donation");
		Commands.Execute("tap Increase Donation");
		Commands.Execute("tap Increase Donation");
		Commands.Execute("tap Decrease Donation");
		// Two increases and one decrease leave the amount one step above where it started.
		Assert.Equal("$2.99", Text("Donation Label"));
		Commands.Execute("tap Donate 2");
		Commands.Execute("tap Donate 5");
		// The total is the sum of both donations, 2 and 5.
		Assert.Equal("$7.00", Text("Total Donated"));
	}

	[Fact]
	public void SamsungTestButtonsCallThePluginAndShowItsAnswers()
	{
		Open("SamsungTest");
		Commands.Execute("tap Request product info");
		Host.Step();
		// Single needs exactly one label drawn in the frame the step runs, so a second or missing
		// answer fails here.
		Assert.StartsWith("retrieveItemInfoSuccess: 3", GUI.lastFrameLabels.Single());
		Commands.Execute("tap Purchase product");
		Host.Step();
		Assert.StartsWith("purchasedItemFailureEvent: ", GUI.lastFrameLabels.Single());
		Assert.Equal(0, Host.exceptionCount);
	}
}
