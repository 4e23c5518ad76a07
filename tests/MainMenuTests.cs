/*
 * Drives the main menu through the player, one fresh save per test. Menu writes the tutorial's
 * completion, and that of any named levels, through the game's own save calls before the player
 * starts, then waits out the splash until newMainMenu is loaded. Every test then taps buttons by
 * name through Tap, which gives each tap a second to settle, and starts by closing the starting
 * comic shown over the menu. Checks read saved settings, sprite texts, enabled controls, captured
 * console output and the statics of the in-memory social platform.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static GameRun;

public class MainMenuTests
{
	/// <summary>Starts the player on a save whose tutorial (and the given levels) the game's own calls completed; returns at the menu.</summary>
	static string Menu(params string[] completed)
	{
		// This runs after the new save folder exists and before Program.Start, so the player reads
		// these values at startup; the Tutorial is always marked complete alongside the named
		// scenes.
		string save = GameRun.Start(folder =>
		{
			new Framework.GameSettingBool("FIRST_TIME_PLAY", true).Set(false);
			foreach (LevelSettings.World world in ScriptableObjectSingleton<LevelSettings>.instance.worlds)
				foreach (LevelSettings.Level level in world.levels)
					if (level.scene == "Tutorial" || completed.Contains(level.scene)) SaveSettings.SaveLevelCompletion(level, 10, 2, 3);
		});
		// Six seconds covers the splash, and the assert stops the test if the menu did not come
		// up.
		Host.RunSeconds(6);
		Assert.Equal("newMainMenu", Application.loadedLevelName);
		return save;
	}

	static void Tap(params string[] names)
	{
		foreach (string name in names)
		{
			Commands.Execute("tap " + name);
			Host.RunSeconds(1);
		}
	}

	[Fact]
	public void TheSoundButtonTurnsSoundOffForThisAndTheNextRunAndBackOn()
	{
		string save = Menu();
		Tap("Starting comic Back Button", "Sound Button");
		Assert.False(SaveSettings.rhinoSave.soundOn);
		Assert.Equal(0f, SoundManager.instance.MusicLevel);

		// Restart saves the prefs and resets the engine on the same folder, so the second run must
		// read sound off from the save.
		GameRun.Restart(save);
		Host.RunSeconds(6);
		Tap("Starting comic Back Button");
		Assert.Equal(0f, SoundManager.instance.SoundLevel);
		Assert.False(Shown("Sound Button"));
		Tap("Sound Off Button");
		Assert.True(SaveSettings.rhinoSave.soundOn);
		Assert.True(Shown("Sound Button"));
	}

	[Fact]
	public void TheMapOpensLevelsUpToTheFirstUncompletedAndPlayLoadsTheOnePicked()
	{
		Menu("Level_1_1");
		Tap("Starting comic Back Button", "Start Button");
		// A level counts as open when its map button's control is enabled.
		Func<string, bool> open = scene => GameObject.Find(scene + " Button").GetComponent<UIRadioBtn>().controlIsEnabled;
		// With only Level_1_1 complete, the first two levels open and the third stays locked; the
		// selection starts on the first uncompleted one, Dusty Trail.
		Assert.True(open("Level_1_1") && open("Level_1_2"));
		Assert.False(open("Level_1_3"));
		Assert.Equal("Dusty Trail", Text("Level Name"));
		// Tapping the locked level first must not throw, and tapping Level_1_1 then selects First
		// Steps.
		Tap("Level_1_3 Button", "Level_1_1 Button");
		Assert.Equal("First Steps", Text("Level Name"));
		Assert.Equal(0, Host.exceptionCount);

		Commands.Execute("tap Play Button");
		Host.RunSeconds(5);
		Assert.Equal("Level_1_1", Application.loadedLevelName);
		Assert.NotEqual("", Text("Loading Tip"));
		Tap("Tap To Start");
		Assert.False(Shown("Loading Panel"));
	}

	[Fact]
	public void TheCallToActionComicShowsAfterTheSplashAndTheGalleryOpensOnlyUnlockedStoriesPageByPage()
	{
		Menu();
		Assert.True(Shown("Starting comic"));
		Tap("Starting comic Back Button", "Comics Button");
		Assert.False(Shown("View Story 1"));
		Assert.True(Shown("Story 1 Locked"));
		Tap("View Story 0");
		UIScrollList pages = GameObject.Find("Comic Book List").GetComponent<UIScrollList>();
		Assert.Equal(3, pages.Count);
		// One Next snaps to the second of three pages; two more pass the last page and close the
		// book back to Main.
		Tap("Next Button(Clone)");
		Assert.Equal(1, pages.SnappedItem.Index);
		Tap("Next Button(Clone)", "Next Button(Clone)");
		Assert.True(Shown("Main"));
		Assert.False(Shown("Comic Book"));

		// Seen again, the story starts from its first page.
		Tap("Comics Button", "View Story 0");
		// The list found on the first viewing is checked again, and it must be back on the first
		// page.
		Assert.Equal(0, pages.SnappedItem.Index);
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void TheHallOfShameShowsMetPoachersAndKeepsTheLabelOnTheOneShownBothWays()
	{
		Menu("Level_1_1", "Level_1_2", "Level_1_3");
		Tap("Starting comic Back Button", "Hall Of Shame Button");
		// With the first three levels done, the truck driver is met and the hunter is not.
		Assert.True(GameObject.Find("TruckDriver Button").GetComponent<UIButton>().controlIsEnabled);
		Assert.False(GameObject.Find("Hunter Button").GetComponent<UIButton>().controlIsEnabled);
		Tap("TruckDriver Button");
		Assert.Equal("The Truck Driver", Text("Character Title"));
		Tap("Forward Button");
		// One step forward reaches an unmet poacher, shown as "???"; two steps back pass the truck
		// driver to The Poacher.
		Assert.Equal("???", Text("Character Title"));
		Tap("Backward Button");
		Assert.Equal("The Truck Driver", Text("Character Title"));
		Tap("Backward Button");
		Assert.Equal("The Poacher", Text("Character Title"));
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void TheCreditsScrollToTheirEndAndReturnToTheMenu()
	{
		Menu();
		Tap("Starting comic Back Button", "Credits Button");
		Assert.StartsWith("CREDITS", Text("Credits Text"));
		Assert.False(Shown("Credits Menu Button"));
		// A drag pauses them.
		UIScrollList list = GameObject.Find("Credits List").GetComponent<UIScrollList>();
		float position = list.ScrollPosition;
		Commands.Execute("swipe up");
		Host.RunSeconds(2);
		// A swipe up must hold the scroll within 0.01 of its place for two seconds; the next ten
		// seconds let it reach the end, where the menu button shows.
		Assert.True(list.ScrollPosition - position < 0.01f);
		Host.RunSeconds(10);
		Tap("Credits Menu Button");
		Assert.True(Shown("Main"));
		Assert.False(Shown("Credits"));
	}

	[Fact]
	public void TheHornbillPagesAdvanceAndWrapAround()
	{
		Menu();
		Tap("Starting comic Back Button", "Hornbill Button");
		string first = Text("Hornbill Message");
		Tap("Hornbill Next Button");
		Assert.NotEqual(first, Text("Hornbill Message"));
		// Four Next taps in all bring back the first message.
		Tap("Hornbill Next Button", "Hornbill Next Button", "Hornbill Next Button");
		Assert.Equal(first, Text("Hornbill Message"));
	}

	[Fact]
	public void EachOutsideLinkOpensItsAddressAndGameCenterOpensItsViews()
	{
		Menu();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Console output is captured to read the OpenURL lines, and restored in the finally block
		// even when a tap fails.
		Console.SetOut(output);
		try
		{
			Tap("Starting comic Back Button", "Facebook Button", "Twitter Button", "WWF Button", "Rhino Button", "Donate Button", "Hornbill Button",
				"WWF Site Button", "Facebook Page Button", "Twitter Page Button", "WWF Back Button", "Achievements Button", "Leaderboard Button");
		}
		finally
		{
			Console.SetOut(console);
		}
		string[] urls = output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: ")).ToArray();
		// Eight different addresses must have been opened among the tapped links.
		Assert.Equal(8, urls.Distinct().Count());
		// The Game Center buttons must have authenticated the local user and opened the two views
		// in this order.
		Assert.True(Local.authenticated);
		Assert.Equal(new[] { "achievements", "leaderboard" }, Local.viewsOpened);
	}

	[Fact]
	public void TheDevScreenButtonOpensTheDebugLauncher()
	{
		Menu();
		Tap("Starting comic Back Button", "Dev Screen Button");
		// The launcher scene passes through a loading screen that waits for its tap.
		Host.RunSeconds(4);
		Tap("Tap To Start");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(0, Host.exceptionCount);
	}
}
