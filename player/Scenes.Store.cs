// The persistent store, donation, social and platform objects every scene asks for: the product
// catalog, the purchase system the platform uses, the donation and thanks panels, the dialog box,
// Twitter, Game Center and the back button. Analytics and the Android dialog plugin make their own
// objects under "_Singletons" when first used.
using System;
using UnityEngine;

public static partial class Scenes
{
	static GameObject BuildStore()
	{
		return BuildStore(typeof(GoogleIABPurchaseSystem));
	}

	/// <summary>The store with the given purchase system (the Android build's is Google's; tests pick others).</summary>
	public static GameObject BuildStore(Type purchaseSystem)
	{
		GameObject root = Build.Object("Store");
		Build.Add<EnforceUnique>(root, "_dontDestroyOnLoad", true);
		// The catalog comes first, so it exists when the purchase system registers and loads products.
		Build.Object("Purchase Database", root).AddComponent<PurchaseDatabase>();
		Build.Object("Purchase System", root).AddComponent(purchaseSystem);

		GameObject social = Build.Object("Social", root);
		social.AddComponent<SocialNetworkManager>();
		social.AddComponent<AchievementManager>();
		social.AddComponent<LeaderboardManager>();
		Build.Object("Back Button", root).AddComponent<QuitOnBackPressed>();

		// The dialog box over everything: title, message and an OK button.
		GameObject dialogObject = Build.Object("Dialog Box", root);
		DialogBox dialog = dialogObject.AddComponent<DialogBox>();
		UIPanel dialogMain = Build.Panel("Dialog Background", dialogObject, false);
		UIPanel dialogPanel = Build.Panel("Dialog", dialogObject, false);
		Build.Wire(dialog, "_mainPanel", dialogMain, "_dialogPanel", dialogPanel,
			"_title", Build.Text("Dialog Title", dialogPanel.gameObject),
			"_message", Build.Text("Dialog Message", dialogPanel.gameObject),
			"_okButton", Build.Button("Dialog OK", dialogPanel.gameObject, dialog, "OKPressed").gameObject);

		// Twitter: the login event listener and the tweet dialog with its editable message.
		GameObject twitter = Build.Object("Twitter", root);
		TwitterDialog tweetDialog = twitter.AddComponent<TwitterDialog>();
		UIPanel tweetMain = Build.Panel("Tweet Background", twitter, false);
		UIPanel tweetPanel = Build.Panel("Tweet Dialog", twitter, false);
		Build.Wire(tweetDialog, "_mainPanel", tweetMain, "_dialogPanel", tweetPanel,
			"_messageText", Build.Object("Tweet Message", tweetPanel.gameObject).AddComponent<UITextField>());
		Build.Button("Tweet Send", tweetPanel.gameObject, tweetDialog, "TweetPressed");
		Build.Button("Tweet Cancel", tweetPanel.gameObject, tweetDialog, "CancelPressed");
		TwitterFunctions tweets = Build.Add<TwitterFunctions>(twitter,
			"twitterConsumerKey", "rhino-consumer-key",
			"twitterConsumerSecret", "rhino-consumer-secret",
			"_eventListener", twitter.AddComponent<TwitterEvents>(),
			"_twitterDialog", tweetDialog);

		// The paywall: a price and a button per product, restore and back; then the thanks panel.
		GameObject donate = Build.Object("Donate", root);
		DonateController controller = donate.AddComponent<DonateController>();
		UIPanel donation = Build.Panel("Donation Panel", donate, false);
		string[] sizes = { "Small", "Medium", "Large" };
		SpriteText[] prices = new SpriteText[sizes.Length];
		for (int i = 0; i < sizes.Length; i++)
		{
			prices[i] = Build.Text("Price " + sizes[i], Build.Button("Donate " + sizes[i], donation.gameObject, controller, "Donate" + sizes[i] + "Pressed").gameObject);
		}
		Build.Button("Restore Purchases", donation.gameObject, controller, "RestorePurchases");
		Build.Button("Donation Back", donation.gameObject, controller, "BackPressed");
		GameObject bubble = Build.Text("Restore Speech Bubble", donation.gameObject, "Donated before? Restore your purchases here!").gameObject;
		bubble.AddComponent<Animation>();

		UIPanel thanks = Build.Panel("Thanks Panel", donate, false);
		Build.Text("Thanks Message", thanks.gameObject, "Thank you for your donation!");
		Build.Button("Tweet Donation", thanks.gameObject, tweets, "SumbitDonateTweet");
		Build.Button("Thanks WWF", thanks.gameObject, controller, "WWFPressed");
		Build.Button("Thanks Back", thanks.gameObject, controller, "ThanksBackPressed");

		Build.Wire(controller, "_donationPanel", donation, "_thanksPanel", thanks, "_twitterFunctions", tweets,
			"_donationAmounts", prices, "_restoreSpeechBubble", bubble);
		return root;
	}
}
