// The scene "newMainMenu": the main menu and its screens. The panels under "Panels" are the
// UIPanelManager's; the level map and the hall of shame's models sit outside them (drawn by their
// own cameras), so their scripts start with the scene.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The last story in ComicSettings is the call-to-action comic; the others are the gallery's.</summary>
	static int CallToActionStory { get { return ScriptableObjectSingleton<ComicSettings>.instance.stories.Length - 1; } }

	/// <summary>
	/// Builds the menu in a fixed order: the camera, the "Main Menu" root with
	/// ExternalSiteFunctions, "Panels" with its UIPanelManager, the two comic books, then each
	/// screen, and each screen's open button on the main panel. Panels and their open buttons are
	/// matched only by name strings, so renaming a panel here means renaming the string in its
	/// ChangePanel call too.
	/// </summary>
	static void BuildMainMenu()
	{
		Required();
		// Creates a prefab only for comic panel paths that Resources cannot already load. The
		// menu's comic books and the levels' StoryScrollers use these prefabs.
		BuildComicPanels();
		Build.Object("Main Menu Camera").AddComponent<Camera>();
		GameObject menu = Build.Object("Main Menu");
		ExternalSiteFunctions sites = menu.AddComponent<ExternalSiteFunctions>();
		GameObject panels = Build.Object("Panels", menu);
		// BuildHallOfShame later fetches this manager with GetComponent on "Panels", so this
		// component must be added before that call.
		panels.AddComponent<UIPanelManager>();

		// Templates the scripts copy.
		GameObject nextButton = NextButton("Next Button", menu);

		// MainMenuFunctions has to exist before the comic books, because BuildComicBook points
		// each book's back button at it.
		MainMenuFunctions functions = menu.AddComponent<MainMenuFunctions>();
		// With five stories, CallToActionStory is 4: the starting comic pages story 4, and the
		// gallery loop below makes buttons for stories 0 to 3. The second book is given -1 here;
		// it gets no fixed story.
		StoryScroller startingComic = BuildComicBook("Starting comic", panels, nextButton, CallToActionStory, functions);
		PlayAndDonate("Starting comic", startingComic.gameObject);
		Build.Wire(functions,
			"_startingStoryScoller", startingComic,
			"_mainStoryScroller", BuildComicBook("Comic Book", panels, nextButton, -1, functions));

		// Main is the only panel in this file built with true as the third argument; every other
		// Build.Panel call passes false.
		UIPanel main = Build.Panel("Main", panels, true);
		GameObject settings = Build.Object("Settings", main.gameObject);
		UIButton sound = Build.Button("Sound Button", settings, functions, "ToggleEffects");
		// sound comes first both here and in the layout loop, and it is wired again on its own as
		// _effectsButton.
		UIButton[] settingsButtons =
		{
			sound,
			Build.Button("Sound Off Button", settings, functions, "ToggleEffects"),
			Build.Button("Facebook Button", settings, functions, "FacebookPressed"),
			Build.Button("Twitter Button", settings, functions, "TwitterPressed"),
			Build.Button("Achievements Button", settings, sites, "OpenGameCenter"),
			Build.Button("Leaderboard Button", settings, sites, "OpenLeaderboard"),
		};
		// Worked through: i 0 and 1 (the two sound buttons) both land at y 100, so they overlap. i
		// 2 lands at 200, and so on up to i 5 (Leaderboard) at 500.
		for (int i = 0; i < settingsButtons.Length; i++)
		{
			// The expanded layout: a column above the settings button (the sound buttons overlap).
			settingsButtons[i].transform.localPosition = new Vector3(0, 100 * Mathf.Max(1, i), 0);
		}
		Build.Wire(functions, "_settingsButtons", settingsButtons, "_effectsButton", sound);
		Build.Button("Settings Button", main.gameObject, functions, "SettingsPressed");
		Build.Button("Donate Button", main.gameObject, functions, "ShowDonationScreen");
		Build.Button("WWF Button", main.gameObject, functions, "WWFButtonPressed");
		Build.Button("Rhino Button", main.gameObject, functions, "WWFRhinoButtonPressed");
		// The target is null when the button is made. The button's own GoToDevScreen component
		// then becomes the object that receives "GoToDevScene".
		UIButton devScreen = Build.Button("Dev Screen Button", main.gameObject, null, "GoToDevScene");
		devScreen.scriptWithMethodToInvoke = devScreen.gameObject.AddComponent<GoToDevScreen>();

		// BuildLevelMap creates the "Map" panel and returns its LevelEnabler. The Start button
		// needs that return value as its target for MapComingIntoView, so this call comes before
		// the Start button.
		LevelEnabler levels = BuildLevelMap(menu, panels, functions);
		ChangePanel("Start Button", main, "Map", levels, "MapComingIntoView");

		// Like the other screens, this panel stays hidden until its ChangePanel button brings it
		// in.
		UIPanel comics = Build.Panel("Comics", panels, false);
		ChangePanel("Comics Button", main, "Comics", functions, "PlayComicMusic");
		Build.Button("Comics Back Button", comics.gameObject, functions, "ShowMainMenu");
		ComicSettings.Story[] stories = ScriptableObjectSingleton<ComicSettings>.instance.stories;
		// The bound leaves out the last story, because that one belongs to the starting comic.
		// With a single story the bound is 0 and no gallery buttons are made.
		for (int i = 0; i < CallToActionStory; i++)
		{
			GameObject story = Build.Object("Story " + i, comics.gameObject);
			ViewComicButton view = story.AddComponent<ViewComicButton>();
			UIButton viewButton = Build.Button("View Story " + i, story, view, "ShowComic");
			Build.Text("Story Title", viewButton.gameObject, stories[i].storyName);
			// Each entry links its index to a view button and to a "Locked" text object, which is
			// passed as _lockedSprite.
			Build.Wire(view,
				"_storyIndex", i,
				"_viewButton", viewButton.gameObject,
				"_lockedSprite", Build.Text("Story " + i + " Locked", story, "Locked").gameObject);
		}

		// Receives main so it can put its open button on the main panel.
		BuildHallOfShame(menu, main, panels, functions);

		UIPanel credits = Build.Panel("Credits", panels, false);
		UIScrollList creditsList = Build.Object("Credits List", credits.gameObject).AddComponent<UIScrollList>();
		GameObject creditsPage = Build.Object("Credits Page", creditsList.gameObject);
		// The credits are one list item 2000 units tall holding one text object; CreditsScroller
		// moves the list over it.
		creditsPage.AddComponent<UIListItemContainer>().height = 2000;
		creditsList.sceneItems = new[] { creditsPage };
		CreditsScroller creditsScroller = credits.gameObject.AddComponent<CreditsScroller>();
		// Resources.Load returns null when no "Credits" TextAsset exists, so the scroller is then
		// wired with no asset. The back button is made inline and its object is wired as
		// _menuButton. It returns to "Main" after calling BackToMenu.
		Build.Wire(creditsScroller,
			"_scrollList", creditsList,
			"_text", Build.Text("Credits Text", creditsPage),
			"_creditsAsset", Resources.Load("Credits", typeof(TextAsset)),
			"_menuButton", ChangePanel("Credits Menu Button", credits, "Main", creditsScroller, "BackToMenu").gameObject);
		// The scroller has to be built before this button, because ShowCredits is called on it
		// when the panel is brought in.
		ChangePanel("Credits Button", main, "Credits", creditsScroller, "ShowCredits");

		UIPanel wwf = Build.Panel("WWF", panels, false);
		// Build.Add hands back the component, so the Next button below can target its NextPressed.
		HornbillMessageFunctions hornbill = Build.Add<HornbillMessageFunctions>(wwf.gameObject,
			"_textSource", Resources.Load("HornbillMessages", typeof(TextAsset)),
			"_textDisplay", Build.Text("Hornbill Message", wwf.gameObject));
		// This button opens the "WWF" panel; the only thing it is labelled for is the hornbill.
		ChangePanel("Hornbill Button", main, "WWF", functions, "PlayHornbillMusic");
		Build.Button("Hornbill Next Button", wwf.gameObject, hornbill, "NextPressed");
		Build.Button("WWF Site Button", wwf.gameObject, sites, "OpenWWF");
		Build.Button("Facebook Page Button", wwf.gameObject, sites, "OpenFacebook");
		Build.Button("Twitter Page Button", wwf.gameObject, sites, "OpenTwitter");
		Build.Button("WWF Back Button", wwf.gameObject, functions, "ShowMainMenu");
	}

	/// <summary>A button that brings in a panel of the manager, then calls method on target.</summary>
	static UIBtnChangePanel ChangePanel(string name, UIPanel parent, string panel, MonoBehaviour target, string method)
	{
		UIBtnChangePanel button = Build.Object(name, parent.gameObject).AddComponent<UIBtnChangePanel>();
		button.panel = panel;
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}

	/// <summary>A panel paging through one story's comic panels with a next button.</summary>
	static StoryScroller BuildComicBook(string name, GameObject panels, GameObject nextButton, int story, MainMenuFunctions functions)
	{
		// Every book is a hidden panel with a back button to ShowMainMenu. The scroller that
		// Scroller makes from the shared next-button template is returned after story is wired
		// into _storyIndex.
		UIPanel panel = Build.Panel(name, panels, false);
		Build.Button(name + " Back Button", panel.gameObject, functions, "ShowMainMenu");
		return Build.Wire(Scroller(panel.gameObject, nextButton), "_storyIndex", story);
	}

	/// <summary>
	/// One prefab per comic panel path in ComicSettings, for StoryScroller (menu and levels); each
	/// panel's art (blank here) is named after the last part of its path.
	/// </summary>
	static void BuildComicPanels()
	{
		// Runs over every path of every story, including the call-to-action story.
		foreach (ComicSettings.Story story in ScriptableObjectSingleton<ComicSettings>.instance.stories)
		{
			foreach (string path in story.comicPanelResourcePath)
			{
				// Paths that already load as a GameObject are left alone, so a prefab that exists
				// is never rebuilt.
				if (Resources.Load(path, typeof(GameObject)) != null) continue;
				Host.BuildPrefab(path, () =>
				{
					// Path.GetFileName keeps only the last part of the path. For example,
					// "Comic/Story1/Panel3" gives "Comic Panel Panel3", and "Panel3" is also the
					// texture name below.
					GameObject root = Build.Object("Comic Panel " + System.IO.Path.GetFileName(path));
					// This list item width equals the 1152 width given to the background sprite
					// below.
					root.AddComponent<UIListItemContainer>().width = 1152;
					GameObject background = Build.Object("Background", root);
					background.AddComponent<MeshRenderer>();
					Sprite sprite = background.AddComponent<Sprite>();
					sprite.SetSize(1152, 768);
					Build.Add<ComicPanel>(root,
						"panelTextureName", System.IO.Path.GetFileName(path),
						"_backgroundSprite", sprite,
						"_materialReference", Resources.Load("Comic Panel Material", typeof(Material)),
						"_lockedTexture", Resources.Load("Comic/Locked", typeof(Texture)));
					return root;
				});
			}
		}
	}

	/// <summary>The level map: one radio button per level of LevelSettings, one map piece per world.</summary>
	static LevelEnabler BuildLevelMap(GameObject menu, GameObject panels, MainMenuFunctions functions)
	{
		// The name "Map" must match the panel name used by the Start button in BuildMainMenu.
		UIPanel mapPanel = Build.Panel("Map", panels, false);
		SpriteText levelName = Build.Text("Level Name", mapPanel.gameObject);
		// The target is null here because LevelSelect does not exist yet; it is set a few lines
		// down, once created.
		UIButton play = Build.Button("Play Button", mapPanel.gameObject, null, "GoToSelectedLevel");
		play.gameObject.AddComponent<Animation>();
		Build.Button("Map Back Button", mapPanel.gameObject, functions, "ShowMainMenu");

		// The map hangs under the menu root, not under "Panels", so it sits outside the panel
		// manager.
		GameObject map = Build.Object("Level Map", menu);
		LevelSelect select = map.AddComponent<LevelSelect>();
		play.scriptWithMethodToInvoke = select;
		UIScrollList scroller = Build.Object("Map Scroller", map).AddComponent<UIScrollList>();
		scroller.touchScroll = false;
		LevelSettings.World[] worlds = ScriptableObjectSingleton<LevelSettings>.instance.worlds;
		GameObject[] pieces = new GameObject[worlds.Length];
		for (int w = 0; w < worlds.Length; w++)
		{
			// One list item per world, each 1024 wide; the scroller holds them in world order.
			pieces[w] = Build.Object("Map " + worlds[w].title, scroller.gameObject);
			pieces[w].AddComponent<UIListItemContainer>().width = 1024;
			for (int l = 0; l < worlds[w].levels.Length; l++)
			{
				GameObject go = Build.Object(worlds[w].levels[l].scene + " Button", pieces[w]);
				// Worked through: level 0 sits at x -300, level 1 at 0, level 2 at 300. A fourth
				// level would land at 600, past the 1024-wide piece's half-width of 512.
				go.transform.localPosition = new Vector3(300 * l - 300, 0, 0);
				LevelButton button = go.AddComponent<LevelButton>();
				UIRadioBtn radio = go.AddComponent<UIRadioBtn>();
				// A click on the radio button calls LevelButtonClicked on the LevelButton that
				// sits beside it.
				radio.scriptWithMethodToInvoke = button;
				radio.methodToInvoke = "LevelButtonClicked";
				GameObject stars = Build.Object("Stars", go);
				// Each button carries its world and level indices, three star objects, and the
				// shared LevelSelect and level-name text.
				Build.Wire(button,
					"_levelSelectScript", select,
					"_levelName", levelName,
					"_stars", new[] { Build.Object("Star 1", stars), Build.Object("Star 2", stars), Build.Object("Star 3", stars) },
					"button", radio,
					"starHolder", stars,
					"worldIndex", w,
					"levelIndex", l);
			}
		}
		scroller.sceneItems = pieces;
		return Build.Add<LevelEnabler>(map, "_mapScrollItems", scroller.gameObject, "_mapScroller", scroller, "_playButton", play.gameObject);
	}

	/// <summary>
	/// The hall of shame: a button per poacher, the info panel paging through them, and the two
	/// leapfrogging models with their cameras in a panel of their own.
	/// </summary>
	static void BuildHallOfShame(GameObject menu, UIPanel main, GameObject panels, MainMenuFunctions functions)
	{
		// The panel that lists one button per poacher; the buttons are added by the loop at the
		// end.
		UIPanel hall = Build.Panel("Hall Of Shame", panels, false);
		// Target null and method "": this button only brings in the panel.
		ChangePanel("Hall Of Shame Button", main, "Hall Of Shame", null, "");
		Build.Button("Hall Of Shame Back Button", hall.gameObject, functions, "ShowMainMenu");

		// Built under menu, not "Panels", so the model panel is not under the manager;
		// CharacterScroller is given this panel directly.
		UIPanel modelPanel = Build.Panel("Character Models", menu, false);
		// Hierarchy: root, then mover, then model with its Body. CharacterModel gets the model and
		// the mover as separate fields.
		GameObject characterRoot = Build.Object("Character Model", modelPanel.gameObject);
		GameObject mover = Build.Object("Model Mover", characterRoot);
		GameObject model = Build.Object("Model", mover);
		Build.Object("Body", model).AddComponent<MeshRenderer>();
		Animation animation = model.AddComponent<Animation>();
		CharacterModel characterModel = Build.Add<CharacterModel>(characterRoot,
			"_model", model,
			"modelMover", mover,
			"questionMark", Build.Object("Question Mark", characterRoot).AddComponent<PackedSprite>(),
			"shadow", Build.Object("Shadow", characterRoot).AddComponent<Sprite>());

		UIPanel info = Build.Panel("Character Info", panels, false);
		GameObject gallery = Build.Object("Hall Of Shame Gallery", menu);
		// Both cameras sit in the model panel. The silhouette shader is loaded by name, and
		// Resources.Load gives null if it is missing.
		CharacterModelGroup group = Build.Add<CharacterModelGroup>(gallery,
			"_modelCamera", Build.Object("Model Camera", modelPanel.gameObject).AddComponent<Camera>(),
			"_silhouetteCamera", Build.Object("Silhouette Camera", modelPanel.gameObject).AddComponent<Camera>(),
			"silhouetteShader", Resources.Load("Silhouette", typeof(Shader)),
			"_title", Build.Text("Character Title", info.gameObject),
			"_info", Build.Text("Character Text", info.gameObject),
			"_characterModel", characterModel);
		UIScrollList list = Build.Object("Character List", gallery).AddComponent<UIScrollList>();
		list.touchScroll = false;
		// Needs the UIPanelManager added to "Panels" in BuildMainMenu. The list item prefab is a
		// bare container 100 wide.
		CharacterScroller scroller = Build.Add<CharacterScroller>(gallery,
			"_characterModels", group,
			"_panelManager", panels.GetComponent<UIPanelManager>(),
			"_characterModelPanel", modelPanel,
			"_scrollList", list,
			"_transparentListItemPrefab", Host.BuildPrefab("Character List Item", () =>
			{
				GameObject item = Build.Object("Character List Item");
				item.AddComponent<UIListItemContainer>().width = 100;
				return item;
			}).GetComponent<UIListItemContainer>());
		// The forward and back buttons are made after the scroller, because they name it as their
		// target.
		Build.Wire(scroller,
			"_forwardButton", Build.Button("Forward Button", info.gameObject, scroller, "MoveScrollListForwards"),
			"_backwardButton", Build.Button("Backward Button", info.gameObject, scroller, "MoveScrollListBackwards"));
		// Goes back to "Hall Of Shame" and calls Dismiss on the model panel.
		ChangePanel("Character Back Button", info, "Hall Of Shame", modelPanel, "Dismiss");

		// Each description adds its idle clip to the one shared model Animation, a one-second
		// placeholder. The null check skips names that are already added, so descriptions sharing
		// a clip add it only once.
		foreach (CharacterSettings.CharacterDescription description in ScriptableObjectSingleton<CharacterSettings>.instance.characterDescriptions)
		{
			if (animation[description.idleLoopClip] == null) animation.AddClip(new AnimationClip(description.idleLoopClip, 1f), description.idleLoopClip);
			// Strips "Skin_" from the skin's name: "Skin_Bandit" becomes "Bandit Button".
			GameObject go = Build.Object(description.characterSkin.name.Replace("Skin_", "") + " Button", hall.gameObject);
			go.AddComponent<UIButton>();
			Build.Object("Portrait", go).AddComponent<MeshRenderer>();
			Build.Add<HallOfShameButton>(go, "_poacher", description.characterSkin, "_scroller", scroller);
		}
	}
}
