// The level scenes named in LevelSettings ("Tutorial" first): the game's objects and the level's content.
//
// Layout (what Scenes.Poachers.cs builds on):
// - Root "Game" (EnforceUnique, not kept across loads): GameController, ScoreController, LevelTransition,
//   PlayerControls, LightSettings; "Rhino" (tag and layer "Player", Rigidbody, pivot at its feet, box colliders
//   2 wide, 2 high; child "Saddle" is hornbillSaddle); "Game Camera"; "Game UI"; "Story".
//   A second copy of the scene, streamed in additively by LevelTransition, loses this root to the first.
// - Root "Level" (content root, passed to AddPoachersAndHazards): x runs from the level's start (0) to
//   level.levelLength (300 in LevelSettings); the ground's top is at y 0 (box "Ground", layer "Ground",
//   4 deep around the rails at z -1 and 1). LevelTransition moves the root to where the rhino meets it
//   (x 680 for the first level). Coins in rows at 15, 50, 85, 120 and 235 (y 1); "Crate" at 150 (a trigger);
//   "Obstacle" at 195 (a trigger on the Obstacle layer: it breaks on contact and hurts the rhino unless it is invulnerable); "Poacher Camp" (the camp-smash trigger) at length - 20.
//   Level_4_2 ends with a "Flower Trigger" there instead.
// - Layers named here: Ground 8, Player 9, Enemy 10, Obstacle 11, Projectile 12, Spikes 13, Trigger 14.
// - Root "Background": the level's own, in world space, new with each load of the level.
// - The transition pieces: scene "Level Transition" holds "Level piece", 40 long, ground top at y 0.
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] _layers = { "Ground", "Player", "Enemy", "Obstacle", "Projectile", "Spikes", "Trigger" };
	static GameObject _poacherIconPrefab, _campEffectPrefab;

	static void NameLayers()
	{
		for (int i = 0; i < _layers.Length; i++) LayerMask.layerNames[8 + i] = _layers[i];
	}

	static void BuildLevel(LevelSettings.Level level)
	{
		Required();
		NameLayers();
		BuildComicPanels();
		BuildLevelPrefabs();

		GameObject game = Build.Object("Game");
		game.AddComponent<EnforceUnique>();
		Rhino rhino = BuildRhino(game);
		GameCamera camera = BuildGameCamera(game, rhino);
		Camera preload = Build.Object("Preload Camera", game).AddComponent<Camera>();
		preload.enabled = false;
		BuildGameUI(game);
		BuildStory(game);
		// Last, so the scripts that follow its state have started when its state machine first runs.
		GameObject controller = Build.Object("Game Controller", game);
		controller.AddComponent<ScoreController>();
		controller.AddComponent<LightSettings>();
		Build.Add<PlayerControls>(controller, "_minSwipeTravel", 20f);
		Build.Add<LevelTransition>(controller, "_levelTransitionName", "Level Transition", "_assetPreloadCamera", preload);
		Build.Add<GameController>(controller, "_player", rhino, "_camera", camera, "_assetPreloadCamera", preload);

		BuildBackground();
		GameObject content = Build.Object("Level");
		float length = level.levelLength;
		Block("Ground", content, new Vector3(length / 2f, -0.5f, 0f), new Vector3(length, 1f, 4f), false, "Ground");
		foreach (float x in new float[] { 15f, 50f, 85f, 120f, 235f })
		{
			for (int i = 0; i < 10; i++) Coin(content, new Vector3(x + i, 1f, 0f));
		}
		Breakable("Crate", content, 150f, 2f, null, "Crate Splinters").AddComponent<Crate>();
		Breakable("Obstacle", content, 195f, 3f, "Obstacle", "Obstacle Rubble");
		if (level.scene == "Level_4_2")
		{
			Block("Flower Trigger", content, new Vector3(length - 20f, 2f, 0f), new Vector3(1f, 10f, 10f), true, "Trigger").tag = "FlowerSequenceTrigger";
		}
		else
		{
			BuildCamp(content, length - 20f);
		}
		AddPoachersAndHazards(level, content);
		AddDressing(level, game, content);
	}

	/// <summary>The scene LevelTransition loads for its looping pieces.</summary>
	static void BuildLevelPiece()
	{
		GameObject piece = Build.Object("Level piece");
		Block("Piece Ground", piece, new Vector3(20f, -0.5f, 0f), new Vector3(40f, 1f, 4f), false, "Ground");
	}

	static GameObject Block(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger, string layer)
	{
		GameObject go = Build.Object(name, parent);
		go.transform.localPosition = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	/// <summary>A trigger standing on the ground that breaks on contact into the named effect.</summary>
	static GameObject Breakable(string name, GameObject content, float x, float height, string layer, string effect)
	{
		GameObject go = Block(name, content, new Vector3(x, height / 2f, 0f), new Vector3(1f, height, 4f), true, layer);
		Build.Add<BreakableObstacle>(go, "_destroyEffect", Particles(effect, go), "_renderersToDisable", new Renderer[0], "_collidersToDisable", new Collider[0]);
		return go;
	}

	static void Coin(GameObject content, Vector3 position)
	{
		GameObject coin = Block("Coin", content, position, new Vector3(0.8f, 0.8f, 4f), true, null);
		GameObject model = Build.Object("Coin Model", coin);
		model.AddComponent<MeshRenderer>();
		Build.Add<Pickup>(coin, "_rotation", new Vector3(0f, 180f, 0f), "_modelToRotate", model, "_onCollectAudioEvent", "Coin_Collect1");
	}

	static void BuildCamp(GameObject content, float x)
	{
		GameObject camp = Block("Poacher Camp", content, new Vector3(x, 2f, 0f), new Vector3(1f, 4f, 10f), true, "Trigger");
		camp.tag = "CampSmashTrigger";
		GameObject barrels = Build.Object("Barrels", camp);
		barrels.AddComponent<Animation>();
		GameObject crates = Build.Object("Crates", camp);
		crates.AddComponent<Animation>();
		Build.Add<PoacherCamp>(camp, "_barrelCollection", barrels, "_crateCollection", crates,
			"_effectCreationRoot", Build.Object("Effect Root", camp).transform,
			"_crateEffectPrefab", _campEffectPrefab, "_barrelEffectPrefab", _campEffectPrefab, "_effectTime", 0.5f);
	}

	static void BuildLevelPrefabs()
	{
		if (_poacherIconPrefab == null) _poacherIconPrefab = Host.BuildPrefab("Poacher Icon", () => PoacherIcon("Poacher Icon", null).gameObject);
		if (_campEffectPrefab == null) _campEffectPrefab = Host.BuildPrefab("Camp Smash Effect", () => Effect("Camp Smash Effect"));
	}

	/// <summary>A poacher's icon on the results screen and the boss's heads on the HUD.</summary>
	static UIStateToggleBtn PoacherIcon(string name, GameObject parent)
	{
		UIStateToggleBtn icon = Build.Object(name, parent).AddComponent<UIStateToggleBtn>();
		icon.states = new[] { "Normal", "Defeated" };
		icon.gameObject.AddComponent<Animation>();
		return icon;
	}

	/// <summary>A particle effect that plays on start and then removes itself.</summary>
	static GameObject Effect(string name)
	{
		GameObject effect = Build.Object(name);
		Build.Add<AutoDestroyParticleSystem>(effect, "_systems", new[] { effect.AddComponent<ParticleSystem>() },
			"_animations", new Animation[0], "_playOnStart", true);
		return effect;
	}

	static Rhino BuildRhino(GameObject game)
	{
		GameObject go = Build.Object("Rhino", game);
		go.tag = "Player";
		go.layer = LayerMask.NameToLayer("Player");
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.freezeRotation = true;
		GameObject model = Build.Object("Rhino Model", go);
		MeshRenderer renderer = model.AddComponent<MeshRenderer>();
		Material skin = new Material();
		skin.name = "Rhino Skin";
		renderer.sharedMaterial = skin;
		AnimationTree tree = model.AddComponent<AnimationTree>();
		tree._rootBone = Build.Object("Root Bone", model).transform;
		AT_State reset = Build.Object("Movement", model).AddComponent<AT_State>();
		StateEvents(model, go, "CampSmash", 4f, "OnCampSmashFinished", "FlowerSequence", 4f, "OnFlowerSequenceFinished");
		BoxCollider body0 = Block("Rhino Body", go, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 1f), false, "Player").GetComponent<BoxCollider>();
		BoxCollider slide = Block("Rhino Slide", go, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 1f), false, "Player").GetComponent<BoxCollider>();
		body0.gameObject.tag = slide.gameObject.tag = "Player";
		Rhino rhino = Build.Add<Rhino>(go, "_renderer", renderer, "_animationTree", tree, "_defaultCollider", body0, "_slidingCollider", slide,
			"_acceleration", 10f, "_averageRunSpeed", 8f, "_maxRunSpeed", 14f, "_minRunSpeed", 4f, "_maxAirSpeed", 10f,
			"_jumpSpeed", 8f, "_jumpingAirDuration", 0.3f, "_chargeDuration", 1.5f, "_slideDuration", 1f, "_treeResetState", reset);
		rhino.hornbillSaddle = Build.Object("Saddle", go).transform;
		rhino.hornbillSaddle.localPosition = new Vector3(0f, 2.5f, 0f);
		go.AddComponent<RhinoSound>();
		var swap = new TextureSwapper.SwapTarget { targetMaterial = skin, swapTextures = new System.Collections.Generic.List<TextureSwapper.SwapTexture>() };
		foreach (string face in new[] { "grin", "grinSmirk", "happyGrin", "happySmirk", "normal", "unhappy", "worry" })
		{
			swap.swapTextures.Add(new TextureSwapper.SwapTexture { name = face, texture = new Texture2D(1, 1) { name = "Rhino " + face } });
		}
		Build.Add<TextureSwapper>(go, "_targetRenderer", renderer, "_swapTargets", new[] { swap });
		GameObject sparks = Build.Object("Charge Sparks", go);
		Animation sparkAnimation = sparks.AddComponent<Animation>();
		sparkAnimation.AddClip(new AnimationClip("Sparks scale in", 0.2f), "Sparks scale in");
		sparkAnimation.AddClip(new AnimationClip("Sparks scale out", 0.2f), "Sparks scale out");
		GameObject hit = Build.Object("Ram Hit", go);
		hit.AddComponent<MeshRenderer>();
		GameObject stars = Build.Object("Dazed Stars", go);
		stars.AddComponent<Animation>();
		Build.Add<RhinoEffects>(go,
			"_rammingTrail", Trail("Ram Trail", go), "_shieldTrail", Trail("Shield Trail", go),
			"_runningParticles", new[] { Particles("Dust", go) }, "_slidingParticles", new[] { Particles("Slide Dust", go) },
			"_ramHitEffect", hit, "_rhinoMeshRenderer", renderer, "_dazedStars", stars,
			"_chargeSparkSprite", sparks, "_chargeSparkParticles", Particles("Spark Particles", go));
		// Placed last, so its children are built at the rhino.
		go.transform.position = new Vector3(600f, 1f, -1f);
		return rhino;
	}

	static ExtendedTrailRenderer Trail(string name, GameObject parent)
	{
		GameObject go = Build.Object(name, parent);
		go.transform.localPosition = new Vector3(-1f, 1f, 0f);
		return Build.Add<ExtendedTrailRenderer>(go, "_samplePosition", go.transform, "_startWidth", 1f, "_startColor", Color.white);
	}

	static GameCamera BuildGameCamera(GameObject game, Rhino rhino)
	{
		GameObject rig = Build.Object("Game Camera", game);
		rig.transform.position = new Vector3(600f, 2f, -10f);
		GameObject shake = Build.Object("Shake Offset", rig);
		Camera camera = shake.AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.fieldOfView = 40f;
		return Build.Add<GameCamera>(rig, "_camera", camera, "_shakeOffset", shake.transform, "_minHeight", 2f,
			"_moveSpeed", new Vector3(40f, 10f, 10f), "followTarget", rhino.transform);
	}

	static void BuildGameUI(GameObject game)
	{
		GameObject ui = Build.Object("Game UI", game);
		Camera uiCamera = Build.Object("UI Camera", ui).AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 384f;
		GameUIController controller = ui.AddComponent<GameUIController>();
		Sprite fade = Build.Object("Fade", ui).AddComponent<Sprite>();

		// The start screen: title and objectives with the level's coin and poacher totals.
		// The two screens' own panels only hold their panels, which come and go.
		UIPanel startPanel = Build.Panel("Start Screen", ui, true);
		StartScreen start = startPanel.gameObject.AddComponent<StartScreen>();
		UIPanel title = Build.Panel("Level Title", startPanel.gameObject, false);
		UIPanel objectives = Build.Panel("Objectives", startPanel.gameObject, false);
		Build.Wire(start, "_titlePanel", title, "_objectivesPanel", objectives,
			"_titleText", Build.Text("Title", title.gameObject), "_levelDescription", Build.Text("Description", objectives.gameObject),
			"_coinTotal", Build.Text("Coin Total", objectives.gameObject), "_poacherTotal", Build.Text("Poacher Total", objectives.gameObject));
		Build.Button("Play", objectives.gameObject, start, "StartButtonPressed");

		// The HUD: coins and poachers, the boss's heads, the pause button.
		UIPanel hud = Build.Panel("HUD", ui, false);
		GameObject normal = Build.Object("Level Status", hud.gameObject);
		GameObject boss = Build.Object("Boss Status", hud.gameObject);
		UIStateToggleBtn[] heads = new UIStateToggleBtn[5];
		for (int i = 0; i < heads.Length; i++) heads[i] = PoacherIcon("Boss Head " + (i + 1), boss);
		GameObject poacherHead = Build.Object("Poacher Head", normal);
		poacherHead.AddComponent<Animation>();
		GameObject coinIcon = Build.Object("Coin Icon", hud.gameObject);
		coinIcon.AddComponent<Animation>();
		Build.Add<GameHUD>(hud.gameObject, "_poacherText", Build.Text("Poachers", normal), "_poacherHead", poacherHead,
			"_coinsText", Build.Text("Coins", hud.gameObject), "_coinIcon", coinIcon,
			"_normalLevelStatus", normal, "_bossLevelStatus", boss, "_poacherHeads", heads);
		Build.Button("Pause", hud.gameObject, controller, "PauseGame");
		Build.Button("Skip Level", hud.gameObject, controller, "DebugSkipLevel");

		// The pause menu.
		UIPanel pause = Build.Panel("Pause Menu", ui, false);
		Build.Button("Resume", pause.gameObject, controller, "ContinueGame");
		Build.Button("Restart", pause.gameObject, controller, "QuickReset");
		Build.Button("Main Menu", pause.gameObject, controller, "BackToMenu");
		Build.Button("Sound Off", pause.gameObject, controller, "ToggleSound");
		UIButton sound = Build.Button("Sound On", pause.gameObject, controller, "ToggleSound");

		// The results screen.
		UIPanel finishPanel = Build.Panel("Finish Screen", ui, true);
		FinishScreen finish = finishPanel.gameObject.AddComponent<FinishScreen>();
		UIPanel results = Build.Panel("Results", finishPanel.gameObject, false);
		UIPanel rating = Build.Panel("Rating", finishPanel.gameObject, false);
		GameObject[] buttons =
		{
			Build.Button("Continue", results.gameObject, finish, "ContinuePressed").gameObject,
			Build.Button("Retry", results.gameObject, controller, "QuickReset").gameObject,
			Build.Button("Menu", results.gameObject, controller, "BackToMenu").gameObject,
		};
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i] = Build.Object("Star " + (i + 1), results.gameObject);
			stars[i].AddComponent<Animation>();
		}
		foreach (GameObject button in buttons) button.AddComponent<Animation>();
		GameObject resultCoin = Build.Object("Result Coin", results.gameObject);
		resultCoin.AddComponent<Animation>();
		Build.Wire(finish, "_resultsPanel", results, "_titlePanel", rating, "_titleText", Build.Text("Rating Text", rating.gameObject),
			"_coinResults", Build.Text("Coins Collected", results.gameObject), "_buttons", buttons, "_stars", stars, "_coinIcon", resultCoin,
			"_poacherSpritePrefab", _poacherIconPrefab, "_poacherSpritesRoot", Build.Object("Poacher Icons", results.gameObject).transform,
			"_coinsPerSecond", 20f, "_maximumCoinTime", 2f);

		Build.Wire(controller, "_uiCamera", uiCamera, "_fadeSprite", fade, "_hudPanel", hud, "_pausePanel", pause,
			"_startScreen", start, "_finishScreen", finish, "_soundButton", sound,
			"_cinemaBars", new[] { Build.Panel("Cinema Bar Top", ui, false), Build.Panel("Cinema Bar Bottom", ui, false) });
	}

	/// <summary>The story comics before and after a level: one scroller for each, paged with a next button.</summary>
	static void BuildStory(GameObject game)
	{
		GameObject story = Build.Object("Story", game);
		UIPanel panel = Build.Panel("Story Comic", story, false);
		GameObject next = NextButton("Comic Next", story);
		PlayAndDonate("Comic", panel.gameObject);
		Build.Add<StoryPanel>(story, "_storyPanel", panel,
			"_startStoryScroller", Scroller(Build.Object("Start Story", panel.gameObject), next),
			"_endStoryScroller", Scroller(Build.Object("End Story", panel.gameObject), next));
	}

	static GameObject NextButton(string name, GameObject parent)
	{
		GameObject next = Build.Button(name, parent, null, "").gameObject;
		next.AddComponent<Animation>();
		next.SetActive(false);
		return next;
	}

	/// <summary>The comic screen's Play and Donate buttons.</summary>
	static void PlayAndDonate(string name, GameObject panel)
	{
		PlayDonateFunctions functions = panel.AddComponent<PlayDonateFunctions>();
		Build.Button(name + " Play Button", panel, functions, "PlayPressed");
		Build.Button(name + " Donate Button", panel, functions, "DonatePressed");
	}

	/// <summary>A StoryScroller on go paging through its comic panels with copies of the next button.</summary>
	static StoryScroller Scroller(GameObject go, GameObject next)
	{
		UIScrollList list = Build.Object(go.name + " List", go).AddComponent<UIScrollList>();
		list.touchScroll = false;
		list.viewableArea = new Vector2(1152, 768);
		return Build.Add<StoryScroller>(go, "_scrollList", list, "_nextButtonReference", next,
			"rightCenterObject", Build.Object(go.name + " Right", go).AddComponent<EZScreenPlacement>());
	}

	/// <summary>The level's background, a root of its own that each load of the level brings (LevelBackground keeps
	/// its tiles in world space, so no root that LevelTransition moves holds it); its tiles follow the main camera
	/// from where the rhino starts.</summary>
	static void BuildBackground()
	{
		GameObject background = Build.Object("Background");
		GameObject tiles = Build.Object("Background Tiles", background);
		for (int i = 0; i < 3; i++)
		{
			GameObject tile = Build.Object("Background Tile " + (i + 1), tiles);
			tile.transform.position = new Vector3(560f + i * 60f, 10f, 30f);
			tile.AddComponent<MeshRenderer>();
		}
		Build.Add<LevelBackground>(background, "_tileWidth", 60f, "_tiles", new GameObject[0], "_tileGroup", tiles);
	}
}
