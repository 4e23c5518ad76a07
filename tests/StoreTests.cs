/*
 * Drives the donation, purchase restore, tweet, achievement, leaderboard, analytics and
 * back-button flows through UI taps and Host time steps. Static switches on the purchase, login
 * and authentication classes choose success or failure. Two helpers reach the donation paywall:
 * ComicPaywall goes through the tutorial comic's Donate button, and StorePaywall builds a store
 * scene around a given purchase system, whose callback answers land in _answers. The constructor
 * runs Dispose first, so each test starts with the switches off and no owned purchases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static GameRun;

/// <summary>Donations, restore, tweets, Game Center, analytics and the back button (jobs 23-28).</summary>
public class StoreTests : IDisposable
{
	/// <summary>
	/// The reset runs here as well as in Dispose, because xUnit builds a fresh instance for each
	/// test while the static switches carry over between tests.
	/// </summary>
	public StoreTests() { Dispose(); }

	/// <summary>The stand-ins' switches and records outlive a test; each test starts unpaid and logged out.</summary>
	public void Dispose()
	{
		GoogleIAB.testPurchasesSucceed = false;
		GoogleIAB.owned.Clear();
		SamsungiapActivityStandIn.testPurchasesSucceed = false;
		TwitterAndroid.testLoginSucceeds = false;
	}

	readonly List<bool> _answers = new List<bool>();

	/// <summary>
	/// Each tap is followed by game time, 1.5 s by default, so its effects are in place before the
	/// next assertion.
	/// </summary>
	static void Tap(string name, float seconds = 1.5f)
	{
		Commands.Execute("tap " + name);
		Host.RunSeconds(seconds);
	}

	/// <summary>The tutorial's opening comic, then its Donate button: the paywall.</summary>
	static string ComicPaywall()
	{
		string save = GameRun.Start();
		Host.RunSeconds(6);
		Assert.Equal(GameController.State.DisplayComic, GameController.instance.stateMachine.state);
		// The button is found by the method it invokes, and First throws if no such button exists.
		UIButton donate = UnityEngine.Object.FindObjectsOfType(typeof(UIButton)).Cast<UIButton>().First(b => b.methodToInvoke == "DonatePressed");
		Tap(donate.name);
		Assert.True(Shown("Donation Panel"));
		return save;
	}

	/// <summary>The player's store with another purchase system, in a scene of its own, with the paywall open.</summary>
	void StorePaywall(Type purchaseSystem)
	{
		Host.RegisterScene("Store Test", () => Scenes.BuildStore(purchaseSystem));
		Host.LoadFirstScene("Store Test");
		Host.RunFrames(3);
		// Each answer the paywall gives back is appended to _answers.
		DonateController.instance.ShowPaywall(_answers.Add);
		Host.RunFrames(2);
		Assert.Equal("$4.99", Text("Price Large"));
	}

	[Fact]
	public void ComicDonateShowsPricesRefusesUnpaidAndThanksAPaidDonation()
	{
		string save = ComicPaywall();
		Assert.Equal(new[] { "$0.99", "$2.99", "$4.99" }, new[] { Text("Price Small"), Text("Price Medium"), Text("Price Large") });
		Assert.Equal("$", PlayerPrefs.GetString("CURRENCY_SYMBOL"));

		// With purchases set to fail, the small donation is cancelled and adds nothing to the
		// total.
		Tap("Donate Small");
		Assert.Equal("Purchase cancelled: no payment was made", Text("Dialog Message"));
		Assert.Equal(0f, SaveSettings.rhinoSave.totalDonated);
		Tap("Dialog OK");

		// With purchases set to succeed, the medium donation shows the thanks panel and no error
		// dialog.
		GoogleIAB.testPurchasesSucceed = true;
		Tap("Donate Medium");
		Assert.True(Shown("Thanks Panel"));
		Assert.False(Shown("Dialog"));
		Tap("Thanks Back");
		Assert.NotEqual(GameController.State.DisplayComic, GameController.instance.stateMachine.state);
		Assert.Equal(0, Host.exceptionCount);

		// After a restart, the 2.99 donation is still recorded.
		GameRun.Restart(save);
		Assert.Equal(2.99f, SaveSettings.rhinoSave.totalDonated, 3);
		Assert.True(SaveSettings.rhinoSave.playerDonated);
	}

	[Fact]
	public void SamsungStoreTakesOnlyAPaidDonation()
	{
		GameRun.NewSave();
		AndroidStandIns.RegisterAll();
		StorePaywall(typeof(SamsungIAPPurchaseSystem));
		Tap("Donate Small");
		Assert.Equal("Purchase cancelled: no payment was made", Text("Dialog Message"));
		Tap("Dialog OK");
		SamsungiapActivityStandIn.testPurchasesSucceed = true;
		Tap("Donate Large");
		Tap("Thanks Back");
		// A single true: the cancelled small donation gave no answer, and only the paid large one
		// did.
		Assert.Equal(new[] { true }, _answers);
		Assert.Equal(4.99f, SaveSettings.rhinoSave.totalDonated, 3);
	}

	[Fact]
	public void StorekitOutsideTheDeviceStoreAnswersUnavailable()
	{
		GameRun.NewSave();
		// On the phone platform, the Storekit system answers that the product is unavailable, and
		// leaving the paywall answers false.
		Application.platform = RuntimePlatform.IPhonePlayer;
		StorePaywall(typeof(StorekitPurchaseSystem));
		Tap("Donate Small");
		Assert.Equal("Product unavailable", Text("Dialog Message"));
		Tap("Dialog OK");
		Tap("Donation Back");
		Assert.Equal(new[] { false }, _answers);
		Assert.Equal(0f, SaveSettings.rhinoSave.totalDonated);
	}

	[Fact]
	public void DummyStoreInTheEditorThanksEveryDonation()
	{
		GameRun.NewSave();
		Application.isEditor = true;
		StorePaywall(typeof(DummyPurchaseSystem));
		Tap("Donate Small");
		Assert.True(Shown("Thanks Panel"));
		Assert.Equal(0.99f, SaveSettings.rhinoSave.totalDonated, 3);
	}

	[Fact]
	public void RestoreFindsNothingThenEveryPurchaseOnRecordAndItsTotal()
	{
		ComicPaywall();
		Tap("Restore Purchases");
		Assert.Equal("No purchases in transaction history", Text("Dialog Message"));
		Tap("Dialog OK");

		// The two owned purchases restore as 0.99 plus 2.99, giving 3.98.
		GoogleIAB.owned.Add(new GooglePurchase { productId = "SMALL_UNLOCK", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		GoogleIAB.owned.Add(new GooglePurchase { productId = "MEDIUM_UNLOCK", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		Tap("Restore Purchases");
		Assert.Equal("Restore successful!", Text("Dialog Message"));
		Assert.Equal(3.98f, SaveSettings.rhinoSave.totalDonated, 3);
		Assert.True(SaveSettings.rhinoSave.playerDonated);
		Tap("Dialog OK");
		Assert.False(Shown("Donation Panel"));
		Assert.NotEqual(GameController.State.DisplayComic, GameController.instance.stateMachine.state);
	}

	[Fact]
	public void TweetAfterDonatingReportsAFailedLoginThenPostsTheEditedMessage()
	{
		ComicPaywall();
		GoogleIAB.testPurchasesSucceed = true;
		Tap("Donate Small");
		Tap("Tweet Donation");
		// The first attempt fails to log in and shows an error dialog instead of the message
		// editor.
		Assert.Equal("Could not log into twitter. Twitter is not reachable", Text("Dialog Message"));
		Tap("Dialog OK");

		TwitterAndroid.testLoginSucceeds = true;
		Tap("Tweet Donation");
		UITextField message = GameObject.Find("Tweet Message").GetComponent<UITextField>();
		Assert.StartsWith("I donated towards saving rhinos.", message.Text);
		// The prefilled text is replaced, so the post must carry the edited message.
		message.Text = "Saving rhinos!";
		Tap("Tweet Send");
		Assert.Equal("Saving rhinos!", TwitterAndroid.postedUpdates[TwitterAndroid.postedUpdates.Count - 1]);
		Assert.Equal("Your tweet has been sent! Thank you for spreading the word.", Text("Dialog Message"));
	}

	[Fact]
	public void GameCenterGetsSavedProgressOnSignInAndGivesBackTheReportedScore()
	{
		// Authentication fails at first, so progress set while signed out is not reported. Signing
		// in later pushes the saved 500 as 50 percent.
		GameRun.Start(folder => Local.authenticationSucceeds = false);
		Host.RunSeconds(1);
		AchievementManager.instance.SetProgressForAchievement("COINS_1000", 500);
		Assert.False(Local.achievements.ContainsKey("COINS_1000"));

		Local.authenticationSucceeds = true;
		SocialNetworkManager.instance.OpenAchievements();
		Host.RunFrames(2);
		Assert.Equal(50.0, Local.achievements["COINS_1000"].percentCompleted);

		LeaderboardManager.instance.ReportScore("TotalScores", 1200);
		IScore[] scores = null;
		// The scores are read on the next line, so the callback must run before LoadScores
		// returns.
		Social.LoadScores("TotalScores", loaded => scores = loaded);
		Assert.Equal(1200, scores[0].value);
	}

	[Fact]
	public void AnalyticsSessionEndsOnPauseAndRestartsOnResume()
	{
		GameRun.Start();
		Host.RunSeconds(1);
		Assert.True(FlurryAndroid.sessionRunning);
		int sessions = FlurryAndroid.sessions.Count;
		// Pausing ends the session, and resuming starts a new one, adding one recorded session.
		Host.Pause(true);
		Assert.False(FlurryAndroid.sessionRunning);
		Host.Pause(false);
		Assert.True(FlurryAndroid.sessionRunning);
		Assert.Equal(sessions + 1, FlurryAndroid.sessions.Count);
	}

	[Fact]
	public void BackButtonAsksToQuitAndOnlyYesQuits()
	{
		GameRun.Start();
		Host.RunSeconds(3);
		Commands.Execute("key Escape");
		Host.RunSeconds(1);
		Assert.False(Host.quitRequested);
		// Cancel closes the prompt without quitting, while Quit after a second Escape does request
		// the quit.
		Commands.Execute("tap Cancel");
		Assert.False(Host.quitRequested);
		Commands.Execute("key Escape");
		Host.RunSeconds(1);
		Commands.Execute("tap Quit");
		Assert.True(Host.quitRequested);
	}
}
