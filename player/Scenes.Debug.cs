// The debug and development screens: the scene "MainMenu" that GoToDevScreen loads, and the prototypes,
// each its own scene (the player's `load NAME` opens one).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The dev screen: MainMenu's OnGUI level launcher, the debug controller, the marketing camera and the serializer check.</summary>
	static void BuildDevMenu()
	{
		Required();
		Build.Object("Dev Camera").AddComponent<Camera>();
		Build.Object("Debug Level Launcher").AddComponent<MainMenu>();
		Build.Object("Debug Controller").AddComponent<DebugController>();
		Build.Object("Marketing Camera").AddComponent<MarketingCamera>();
		Build.Object("Debug Serialize").AddComponent<DebugSerialize>();
	}

	/// <summary>The older level select: a button per level brings in the load level dialog (a panel of the scene's
	/// panel manager) and shows that level's details in it.</summary>
	static void BuildLevelSelectPrototype()
	{
		Required();
		Build.Object("Level Select Camera").AddComponent<Camera>();
		LevelSelectMenu menu = Build.Object("Level Select Menu").AddComponent<LevelSelectMenu>();
		UIPanel buttons = Build.Panel("Level Buttons", null, true);
		ChangePanel("Tutorial", buttons, "Level Dialog", menu, "TutorialSelect");
		LevelSettings.World[] worlds = ScriptableObjectSingleton<LevelSettings>.instance.worlds;
		for (int w = 1; w < worlds.Length && w <= 3; w++)
		{
			for (int l = 0; l < worlds[w].levels.Length && l < 4; l++)
			{
				ChangePanel("World " + w + " Level " + (l + 1), buttons, "Level Dialog", menu, "World" + w + "Level" + (l + 1) + "Dialog");
			}
		}

		GameObject panels = Build.Object("Level Select Panels");
		panels.AddComponent<UIPanelManager>();
		UIPanel dialog = Build.Panel("Level Dialog", panels, false);
		LoadLevelDialogBox box = Build.Add<LoadLevelDialogBox>(Build.Object("Load Level Dialog Box"),
			"_mainPanel", dialog,
			"_dialogPanel", dialog,
			"_title", Build.Text("Dialog Title", dialog.gameObject),
			"_message", Build.Text("Dialog Message", dialog.gameObject),
			"_okButton", Build.Object("Dialog OK", dialog.gameObject));
		box._LevelName = Build.Text("Level Name", dialog.gameObject);
		box._LevelDetails = Build.Text("Level Details", dialog.gameObject);
		Build.Button("Play Level", dialog.gameObject, menu, "LoadSelectedLevel");
		Build.Button("Close", dialog.gameObject, menu, "CloseLevelInfoPanel");
		menu._loadLevelDialogBox = box;
	}

	/// <summary>The comic slideshow: the unlocked pages of the comic database, each shown for its own time.</summary>
	static void BuildComicSlideshow()
	{
		Required();
		Build.Object("Comic Camera").AddComponent<Camera>();
		var images = new List<Texture2D>();
		for (int i = 1; i <= 8; i++) images.Add((Texture2D)Resources.Load("Comic/High Resolution/" + i, typeof(Texture2D)));
		ComicDatabase db = Build.Add<ComicDatabase>(Build.Object("Comic Database"), "comicImages", images);
		GameObject page = Build.Object("Comic Page");
		page.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Comic Page" };
		UIPanel ui = Build.Panel("Comic Slideshow", null, true);
		ComicController comic = Build.Add<ComicController>(Build.Object("Comic Controller"),
			"_comicPageSprite", page,
			"_comicDB", db,
			"_displayDuration", Build.Text("Display Duration", ui.gameObject),
			"_playPauseText", Build.Text("Play Pause Text", ui.gameObject, ">"));
		Build.Button("Play", ui.gameObject, comic, "StartComicPlayback");
		Build.Button("Stop", ui.gameObject, comic, "StopComicPlayback");
		Build.Button("Pause", ui.gameObject, comic, "TogglePlaying");
		Build.Button("Next Page", ui.gameObject, comic, "NextPage");
		Build.Button("Previous Page", ui.gameObject, comic, "PreviousPage");
	}

	/// <summary>The comic scroll: the unlocked panels in a scroll list, with a dot per panel marking the one in view.</summary>
	static void BuildComicScroll()
	{
		Required();
		Build.Object("Comic Scroll Camera").AddComponent<Camera>();
		UIPanel ui = Build.Panel("Comic Scroll", null, true);
		GameObject controller = Build.Object("Comic Scroll Controller");
		var panels = new List<GameObject>();
		for (int i = 1; i <= 8; i++)
		{
			GameObject panel = Build.Object("Comic Panel " + i, ui.gameObject);
			Build.Add<UIListItemContainer>(panel, "width", (float)Screen.width);
			panels.Add(panel);
		}
		ComicPanelLoader loader = Build.Add<ComicPanelLoader>(Build.Object("Comic Panel Loader"), "_comicPanels", panels);
		UIScrollList list = Build.Object("Comic Scroll List", ui.gameObject).AddComponent<UIScrollList>();
		Build.Add<ComicScrollController>(controller,
			"_comicUIScrollList", list,
			"_progressIndicator", Build.Text("Progress Indicator", ui.gameObject),
			"_comicDB", loader);
	}

	/// <summary>The donation prototypes: an amount picker and a running total.</summary>
	static void BuildDonationPrototype()
	{
		Required();
		Build.Object("Donation Camera").AddComponent<Camera>();
		UIPanel picker = Build.Panel("Donation Picker", null, true);
		DonationController donation = Build.Add<DonationController>(Build.Object("Donation Controller"),
			"donationLabel", Build.Text("Donation Label", picker.gameObject));
		Build.Button("Increase Donation", picker.gameObject, donation, "IncreaseDonation");
		Build.Button("Decrease Donation", picker.gameObject, donation, "DecreaseDonation");
		Build.Button("Submit Donation", picker.gameObject, donation, "SubmitDonation");

		UIPanel total = Build.Panel("Donation Total", null, true);
		DonationTotal sum = Build.Add<DonationTotal>(Build.Object("Donation Total Controller"),
			"_spriteText", Build.Text("Total Donated", total.gameObject, "$0.00"));
		foreach (int amount in new[] { 1, 2, 5 }) Build.Button("Donate " + amount, total.gameObject, sum, "Donate" + amount);
	}

	/// <summary>The Samsung billing test screen: OnGUI buttons calling the plugin, its answers in a label.</summary>
	static void BuildSamsungTest()
	{
		Required();
		Build.Object("Samsung Test Camera").AddComponent<Camera>();
		// The plugin answers the object "IAPSamsungManager"; one is made unless the store or an earlier visit holds it.
		if (Object.FindObjectOfType(typeof(IAPSamsungManager)) == null && _store.GetComponentInChildren<IAPSamsungManager>() == null)
			Build.Object("IAPSamsungManager").AddComponent<IAPSamsungManager>();
		Build.Object("Samsung Test").AddComponent<SamsungTest>();
	}
}
