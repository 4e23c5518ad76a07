// The scenes the game loads by name, built in code by the player (Unity's scene files are not
// part of the project). Each builder lays out the objects whose scripts run in that scene.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The name BuildStartup is registered under; RegisterAll uses this constant instead of a
	/// literal, so other code that names the startup scene stays in step with it.
	/// </summary>
	public const string First = "Startup";

	/// <summary>
	/// BuildPrefabs runs before any scene is registered, so the three prefab fields that Required
	/// reads are set before any builder can run. Each level in LevelSettings then gets its own
	/// scene, registered under the level's scene name.
	/// </summary>
	public static void RegisterAll()
	{
		BuildPrefabs();
		Host.RegisterScene(First, BuildStartup);
		Host.RegisterScene("Transition", () => Build.Object("Transition Camera").AddComponent<Camera>());
		Host.RegisterScene("newMainMenu", BuildMainMenu);
		Host.RegisterScene("MainMenu", BuildDevMenu);
		Host.RegisterScene("Level Transition", BuildLevelPiece);
		Host.RegisterScene("LevelSelect", BuildLevelSelectPrototype);
		Host.RegisterScene("ComicSlideshow", BuildComicSlideshow);
		Host.RegisterScene("ComicScroll", BuildComicScroll);
		Host.RegisterScene("Donation", BuildDonationPrototype);
		Host.RegisterScene("SamsungTest", BuildSamsungTest);
		foreach (LevelSettings.World world in ScriptableObjectSingleton<LevelSettings>.instance.worlds)
		{
			foreach (LevelSettings.Level level in world.levels)
			{
				// The copy gives each lambda its own variable. Under older C# rules the foreach
				// variable is one variable shared by every pass, and every level scene would then
				// build the last level.
				LevelSettings.Level current = level;
				Host.RegisterScene(level.scene, () => BuildLevel(current));
			}
		}
	}

	/// <summary>
	/// The persistent prefabs are set by BuildPrefabs and read by Required. They stay null until
	/// BuildPrefabs has run.
	/// </summary>
	static GameObject _singletons;
	static GameObject _loader;
	static GameObject _store;

	/// <summary>The persistent objects every scene asks for through RequiredPrefabs.</summary>
	static void BuildPrefabs()
	{
		// The Singletons root gets EnforceUnique with _dontDestroyOnLoad, like the loader and the
		// store roots.
		_singletons = Host.BuildPrefab("Singletons", () =>
		{
			GameObject root = Build.Object("Singletons");
			Build.Add<EnforceUnique>(root, "_dontDestroyOnLoad", true);
			Build.Object("SessionController", root).AddComponent<SessionController>();
			Build.Object("SoundManager", root).AddComponent<SoundManager>();
			Build.Object("SoundController", root).AddComponent<SoundController>();
			return root;
		});
		_loader = Host.BuildPrefab("LoadController", BuildLoader);
		// The BuildStore overload with no parameters is the one that fits a builder taking no
		// arguments, so the store prefab gets the Google purchase system.
		_store = Host.BuildPrefab("Store", BuildStore);
	}

	/// <summary>
	/// Build.Wire sets the LoadController's named fields from the objects made here. Both Tap To
	/// Start buttons call Dismiss and are also passed together as _dismissButtons. If Resources has
	/// no LoadingTips text asset, Resources.Load returns null for _loadingTipsFile.
	/// </summary>
	static GameObject BuildLoader()
	{
		GameObject root = Build.Object("LoadController");
		Build.Add<EnforceUnique>(root, "_dontDestroyOnLoad", true);
		LoadController loader = root.AddComponent<LoadController>();

		UIPanel loading = Build.Panel("Loading Panel", root, false);
		SpriteText tipTitle = Build.Text("Tip Title", loading.gameObject, "DID YOU KNOW?");
		SpriteText tip = Build.Text("Loading Tip", loading.gameObject);
		SpriteText loadingText = Build.Text("Loading Text", loading.gameObject);
		UIButton tapToStart = Build.Button("Tap To Start", loading.gameObject, loader, "Dismiss");
		tapToStart.gameObject.AddComponent<Animation>();

		UIPanel fail = Build.Panel("Fail Loading Panel", root, false);
		SpriteText failTip = Build.Text("Fail Tip", fail.gameObject);
		SpriteText failText = Build.Text("Fail Loading Text", fail.gameObject);
		UIButton failTapToStart = Build.Button("Fail Tap To Start", fail.gameObject, loader, "Dismiss");
		failTapToStart.gameObject.AddComponent<Animation>();

		UIPanel message = Build.Panel("Loading Message Panel", root, false);
		SpriteText messageText = Build.Text("Loading Message", message.gameObject);

		Build.Wire(loader,
			"_loadingCamera", Build.Object("Loading Camera", root).AddComponent<Camera>(),
			"_loadingPanel", loading,
			"_quickLoadingPanel", Build.Panel("Quick Loading Panel", root, false),
			"_splashScreenPanel", Build.Panel("Splash Screen Panel", root, false),
			"_failLoadingPanel", fail,
			"_loadingMessagePanel", message,
			"_loadingMessage", messageText,
			"_tipTitle", tipTitle,
			"_loadingTip", tip,
			"_failTip", failTip,
			"_loadingText", loadingText,
			"_failLoadingText", failText,
			"_loadingTipsFile", Resources.Load("LoadingTips", typeof(TextAsset)),
			"_dismissButtons", new[] { tapToStart.gameObject, failTapToStart.gameObject });
		return root;
	}

	/// <summary>Every scene holds the persistent prefabs, so it also runs when loaded on its own.</summary>
	static void Required()
	{
		// Build.Add hands RequiredPrefabs the three prefabs. If this runs before BuildPrefabs, all
		// three entries are null.
		Build.Add<RequiredPrefabs>(Build.Object("Required Prefabs"), "_requiredPrefabs", new[]
		{
			new RequiredPrefabs.PrefabInstance { prefab = _singletons },
			new RequiredPrefabs.PrefabInstance { prefab = _loader },
			new RequiredPrefabs.PrefabInstance { prefab = _store },
		});
	}

	static void BuildStartup()
	{
		// Required comes first, so the persistent prefabs come with this scene too.
		Required();
		GameObject ui = Build.Object("Splash UI");
		Build.Object("Splash Camera", ui).AddComponent<Camera>();
		Build.Add<Starter>(Build.Object("Starter"),
			"_loadingSplashPanel", Build.Panel("Loading Splash Panel", ui, true),
			"_dortevanSplashPanel", Build.Panel("Company Splash Panel", ui, false));
	}
}
