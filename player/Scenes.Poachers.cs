// A level's poachers, hazards, bosses, hornbill and tutorial tips, laid out along the level's content
// (x from the level's start; the ground's top at y 0). The animation events their scripts listen for sit on
// the states of their animation trees (StateEvents). Their names have no spaces, so the `send` command can poke them.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Indexed by world and clamped to the last entry: worlds 0 and 1 both get Skin_Poacher, and
	/// world 6 gets Skin_Soldier.
	/// </summary>
	static readonly string[] _worldSkins = { "Skin_Poacher", "Skin_Poacher", "Skin_Hunter", "Skin_Bandit", "Skin_Soldier" };
	/// <summary>
	/// These hold their prefabs between the levels built in one run; BuildHazardPrefabs only fills
	/// the ones that are still null.
	/// </summary>
	static GameObject _bulletPrefab, _grenadePrefab, _hornbillPrefab, _effectPrefab;
	static UIPanelManager _tipScreensPrefab;

	static void AddPoachersAndHazards(LevelSettings.Level level, GameObject content)
	{
		// This must run first: the enemy, truck and tutorial builders read the static prefab
		// fields, and without it they would be wired with null.
		BuildHazardPrefabs();
		int world = 0;
		LevelSettings.World[] worlds = ScriptableObjectSingleton<LevelSettings>.instance.worlds;
		// If several worlds list the level, the last one wins. If none does, world stays 0 and the
		// first skin is used.
		for (int w = 0; w < worlds.Length; w++)
		{
			if (System.Array.IndexOf(worlds[w].levels, level) >= 0) world = w;
		}
		string skin = _worldSkins[Mathf.Min(world, _worldSkins.Length - 1)];
		// Tutorial and Normal have their own builders; every other type, FinalBoss included, goes
		// to BuildBossLevel.
		switch (level.type)
		{
		case LevelSettings.Level.Type.Tutorial:
			BuildTutorial(content);
			break;
		case LevelSettings.Level.Type.Normal:
			BuildNormalLevel(level, content, skin);
			break;
		default:
			BuildBossLevel(level, content);
			break;
		}
	}

	/// <summary>
	/// Everything is laid out along x: poachers at 40, 70, 100, 130 and 160, the snap trap at 185,
	/// spikes at 210, and the pit from 240 to 250.
	/// </summary>
	static void BuildNormalLevel(LevelSettings.Level level, GameObject content, string skin)
	{
		// The attack box is offset by -1 in x, the side the poachers face (the laser sight looks
		// along Vector3.left).
		Enemy melee = Poacher("Melee_Poacher", content, 40f, skin);
		Build.Add<MeleeBehaviour>(melee.gameObject,
			"_attackTrigger", Tracker("Attack_Range", melee.gameObject, new Vector3(-1f, 0f, 0f), new Vector3(4f, 3f, 4f)),
			"_attackTimeDistance", 0.5f);
		// 0.12 reads as 0 seconds and 12 frames. The "Attacking" clip is floor(0.12)+1 = 1 second
		// long.
		StateEvents(melee.gameObject, null, "Attacking", 0.12f, "OnMeleeAttack");

		Enemy gunner = Poacher("Gun_Poacher", content, 70f, skin);
		GameObject muzzle = Build.Object("Muzzle", gunner.gameObject);
		muzzle.transform.localPosition = new Vector3(-0.8f, 0.2f, -1f);
		Build.Add<ShootingBehaviour>(gunner.gameObject,
			"_projectilePrefab", _bulletPrefab, "_shootPosition", muzzle.transform, "_attackTimeDistance", 1.5f,
			"_muzzleFlash", Build.Object("Muzzle_Flash", muzzle).AddComponent<MeshRenderer>().gameObject);
		StateEvents(gunner.gameObject, null, "Attacking", 0.24f, "OnWeaponFire");
		// Laser turns the muzzle to face -x, which also turns its Muzzle_Flash child.
		Laser(muzzle);

		Enemy poisoner = Poacher("Poison_Poacher", content, 100f, skin);
		// The two clouds sit 3 units ahead of the poacher, one 1.2 above its centre and one 1.2
		// below.
		Build.Add<PoisonBehaviour>(poisoner.gameObject,
			"_upperCloud", Cloud("Upper_Cloud", poisoner, 1.2f), "_lowerCloud", Cloud("Lower_Cloud", poisoner, -1.2f));

		Enemy runner = Poacher("Running_Poacher", content, 130f, skin);
		runner.gameObject.AddComponent<FollowGround>();
		Build.Add<RunningBehaviour>(runner.gameObject, "_runSpeed", 4f, "_animationTree", runner.animationTree);
		StateEvents(runner.gameObject, null, "Active", 0.15f, "OnTurnAndRun");

		Enemy thrower = Poacher("Grenade_Poacher", content, 160f, skin);
		GameObject hand = Build.Object("Hand", thrower.gameObject);
		hand.transform.localPosition = new Vector3(-0.8f, 1f, -1f);
		// The grenade thrower uses the same ShootingBehaviour as the gunner, but it hides on
		// firing and fires every 2 seconds instead of 1.5.
		Build.Add<ShootingBehaviour>(thrower.gameObject, "_projectilePrefab", _grenadePrefab, "_shootPosition", hand.transform,
			"_hideOnFire", true, "_attackTimeDistance", 2f);
		StateEvents(thrower.gameObject, null, "Attacking", 0.24f, "OnWeaponFire");

		// A centre y of 0.25 with a height of 0.5 spans y 0 to 0.5, so the trap rests on the
		// ground's top.
		GameObject trap = Block("Snap_Trap", content, new Vector3(185f, 0.25f, 0f), new Vector3(1f, 0.5f, 4f), true, "Obstacle");
		Build.Add<SnapTrap>(trap, "_animation", Anim(trap, "Snap"));

		Block("Spikes", content, new Vector3(210f, 0.25f, 0f), new Vector3(3f, 0.5f, 4f), true, "Spikes");
		// This cuts the Ground child that exists at this point; see Pit for the arithmetic.
		Pit(content, 240f, 250f);

		// Only the level whose scene is "Level_1_2" gets a hornbill, at x 25 and 6 above the
		// ground.
		if (level.scene == "Level_1_2") Hornbill(content, new Vector3(25f, 6f, -1f), false);
	}

	static void BuildBossLevel(LevelSettings.Level level, GameObject content)
	{
		// The truck is built on every boss level, but the jeep is tied to it, and the finished
		// screen built, only on FinalBoss.
		bool final = level.type == LevelSettings.Level.Type.FinalBoss;
		// The boss ends the level, not a camp: the chase goes on over the looping level pieces.
		Object.DestroyImmediate(content.transform.FindChild("Poacher Camp").gameObject);
		TruckBoss truck = Truck(content, 40f);
		// Given the truck, the jeep goes to x 50, behind the truck's 40. Without it, the jeep is a
		// teaser at x 20.
		Jeep(content, final ? truck : null);
		if (final)
		{
			// The finished screen's two buttons call MenuPressed and WWFPressed on
			// GameFinishedScreen.
			UIPanel panel = Build.Panel("Game_Finished_Panel", content, false);
			Build.Text("Game_Finished_Text", panel.gameObject, "THE RHINOS ARE SAFE!");
			GameFinishedScreen screen = Build.Add<GameFinishedScreen>(Build.Object("Game_Finished_Screen", content), "_panel", panel);
			Build.Button("Finished_Menu", panel.gameObject, screen, "MenuPressed");
			Build.Button("Finished_WWF", panel.gameObject, screen, "WWFPressed");
		}
	}

	/// <summary>Tips along the tutorial: a tap to start, then jump, slide and charge (into a poacher), then the controls unlock.</summary>
	static void BuildTutorial(GameObject content)
	{
		Build.Add<TutorialController>(Build.Object("Tutorial_Controller", content), "_tutorialScreensPrefab", _tipScreensPrefab);
		TipTrigger("Tip_Start", content, 10f, PlayerControls.Action.None, "Start Tip");
		TipTrigger("Tip_Jump", content, 40f, PlayerControls.Action.Jump, "Jump Tip");
		TipTrigger("Tip_Slide", content, 70f, PlayerControls.Action.Duck, "Slide Tip");
		TipTrigger("Tip_Charge", content, 100f, PlayerControls.Action.Charge, "Charge Tip");
		Enemy poacher = Poacher("Tutorial_Poacher", content, 110f, "Skin_Poacher");
		// No _attackTimeDistance is passed here, so this poacher keeps MeleeBehaviour's own value
		// instead of the normal level's 0.5.
		Build.Add<MeleeBehaviour>(poacher.gameObject, "_attackTrigger", Tracker("Attack_Range", poacher.gameObject, new Vector3(-1f, 0f, 0f), new Vector3(4f, 3f, 4f)));
		StateEvents(poacher.gameObject, null, "Attacking", 0.12f, "OnMeleeAttack");
		// Centre y 2 with height 10 spans y -3 to 7, tall enough to catch a jumping rhino as it
		// passes x 130.
		Build.Add<TutorialTrigger>(Block("Unlock_Controls", content, new Vector3(130f, 2f, 0f), new Vector3(1f, 10f, 10f), true, "Ignore Raycast"),
			"_eventType", TutorialTrigger.TutorialEvent.UnlockControls);
	}

	static void TipTrigger(string name, GameObject content, float x, PlayerControls.Action action, string panel)
	{
		// Each tip is a box 1 wide, 10 tall and 10 deep on "Ignore Raycast", holding the action
		// the tip waits for and the name of its panel.
		Build.Add<TutorialTrigger>(Block(name, content, new Vector3(x, 2f, 0f), new Vector3(1f, 10f, 10f), true, "Ignore Raycast"),
			"_requiredAction", action, "_tipPanel", panel);
	}

	static void BuildHazardPrefabs()
	{
		// Each prefab is built only while its static field is null, so calling this once per level
		// costs nothing after the first build.
		if (_bulletPrefab == null) _bulletPrefab = Host.BuildPrefab("Bullet Tracer", () =>
		{
			GameObject bullet = Build.Object("Bullet_Tracer");
			bullet.AddComponent<LineRenderer>();
			Build.Add<BulletTracer>(bullet, "_layerMask", PlayerAndGround(), "_drawDuration", 0.3f);
			return bullet;
		});
		if (_grenadePrefab == null) _grenadePrefab = Host.BuildPrefab("Grenade", () =>
		{
			// A null parent is passed, so the grenade is the prefab's root. The Rigidbody has
			// gravity turned off, and the fall is given instead as the -12 y acceleration on
			// Projectile.
			GameObject grenade = Block("Grenade", null, Vector3.zero, new Vector3(0.5f, 0.5f, 4f), true, "Projectile");
			grenade.AddComponent<Rigidbody>().useGravity = false;
			Build.Add<Projectile>(grenade, "_moveSpeed", new Vector3(-6f, 6f, 0f), "_acceleration", new Vector3(0f, -12f, 0f),
				"_bouncing", true, "_bounceFactor", 0.5f, "_bounceCollisionArea", 0.25f, "_timeToLive", 2f,
				"_onHitGroundSoundEvent", "Projectile_HitGround", "_onHitPlayerSoundEvent", "Projectile_HitPlayer",
				"_onDetonationSoundEvent", "Projectile_Explode", "_onBounceSoundEvent", "Projectile_Bounce",
				"_loopStartEvent", "Projectile_FuseLoop_Start", "_loopStopEvent", "Projectile_FuseLoop_Stop");
			return grenade;
		});
		if (_effectPrefab == null) _effectPrefab = Host.BuildPrefab("Ram Effect", () => Effect("Ram_Effect"));
		// prefab true keeps the bird's activation and missed triggers under the bird itself, so
		// they move with the truck's bird.
		if (_hornbillPrefab == null) _hornbillPrefab = Host.BuildPrefab("Hornbill", () => Hornbill(null, Vector3.zero, true));
		if (_tipScreensPrefab == null) _tipScreensPrefab = Host.BuildPrefab("Tutorial Screens", () =>
		{
			GameObject screens = Build.Object("Tutorial_Screens");
			screens.AddComponent<UIPanelManager>();
			// Each row holds a panel name and its text. GetLength(0) below gives the 4 rows.
			string[,] tips = { { "Start Tip", "TAP TO RUN!" }, { "Jump Tip", "SWIPE UP TO JUMP" }, { "Slide Tip", "SWIPE DOWN TO SLIDE" }, { "Charge Tip", "SWIPE RIGHT TO CHARGE" } };
			for (int i = 0; i < tips.GetLength(0); i++)
			{
				UIPanel panel = Build.Panel(tips[i, 0], screens, false);
				Build.Text("Tip_Text", panel.gameObject, tips[i, 1]);
				GameObject hand = Build.Object("Tip_Hand", panel.gameObject);
				Anim(hand, "Swipe");
				// The swipe animation is not played on start; RealTimeAnimation is set to play
				// "Swipe" only when asked.
				Build.Add<RealTimeAnimation>(hand, "_animationName", "Swipe", "_playOnStart", false);
			}
			return screens;
		}).GetComponent<UIPanelManager>();
	}

	/// <summary>A poacher standing on the near rail: its body is the death trigger, with an activation trigger 30 units ahead.</summary>
	static Enemy Poacher(string name, GameObject parent, float x, string skin)
	{
		// Centre y 1 with height 2 spans y 0 to 2, standing on the ground. The body box is also
		// the death trigger, because TriggerTracker is added to this same object.
		GameObject go = Block(name, parent, new Vector3(x, 1f, 0f), new Vector3(1f, 2f, 4f), true, "Enemy");
		Build.Object("Body", go).AddComponent<MeshRenderer>();
		// The activation box is centred 25 units before the poacher and is 10 wide, so it spans 30
		// to 20 units before it.
		return Build.Add<Enemy>(go,
			"_animationTree", go.AddComponent<AnimationTree>(),
			"_activationTrigger", Tracker("Activation", go, new Vector3(-25f, 1f, 0f), new Vector3(10f, 12f, 10f)),
			"_deathTrigger", go.AddComponent<TriggerTracker>(),
			"_skin", Resources.Load(skin, typeof(CharacterSkin)),
			"_dieAudioEvent", "Poacher_General_Die",
			"_activationAudioEvent", "Poacher_General_Alert");
	}

	static GameObject Cloud(string name, Enemy owner, float y)
	{
		// Local y ±1.2 with a height of 1.4: the upper cloud spans 0.5 to 1.9, and the lower one
		// spans -1.9 to -0.5.
		GameObject cloud = Block(name, owner.gameObject, new Vector3(-3f, y, 0f), new Vector3(2f, 1.4f, 4f), true, "Projectile");
		Particles("Spray", cloud);
		Build.Add<PoisonCloud>(cloud, "_owner", owner.gameObject);
		return cloud;
	}

	static LaserSight Laser(GameObject go)
	{
		go.AddComponent<LineRenderer>();
		// This replaces any rotation the object already had with one facing -x.
		go.transform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.up);
		return Build.Add<LaserSight>(go, "_layerMask", PlayerAndGround());
	}

	/// <summary>What shots and laser sights hit: the rhino and the ground.</summary>
	static LayerMask PlayerAndGround()
	{
		// One bit per layer. If "Player" is layer 8 and "Ground" is layer 9, the mask is 256 | 512
		// = 768.
		return (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Ground"));
	}

	/// <summary>The truck boss: three poachers in turn (a grenade thrower, a gunman with a laser sight, a dart gunman who
	/// sends a hornbill), driving off when the rhino reaches its trigger.</summary>
	static TruckBoss Truck(GameObject content, float x)
	{
		// Centre y 1.5 with height 3 puts the truck on the ground from y 0 to 3. Its poacher
		// stands at local (-2, 2.5), on top of it.
		GameObject truck = Block("Truck", content, new Vector3(x, 1.5f, 0f), new Vector3(6f, 3f, 4f), false, null);
		GameObject poacher = Build.Object("Truck_Poacher", truck);
		poacher.transform.localPosition = new Vector3(-2f, 2.5f, 0f);
		Build.Object("Body", poacher).AddComponent<MeshRenderer>();
		GameObject hand = Build.Object("Throwing_Hand", poacher);
		hand.transform.localPosition = new Vector3(-0.5f, 1f, -1f);
		GameObject aim = Build.Object("Aim", truck);
		aim.transform.localPosition = new Vector3(-3f, 3f, -1f);
		aim.transform.rotation = Quaternion.Euler(15f, 270f, 0f);
		LaserSight laser = Laser(aim);
		GameObject limiter = Build.Object("Camera_Limit", truck);
		limiter.transform.localPosition = new Vector3(4f, 0f, 0f);
		GameObject helicopter = Build.Object("Helicopter", truck);
		List<GameObject> wheels = new List<GameObject>();
		for (int i = 0; i < 4; i++) wheels.Add(Build.Object("Wheel", truck));
		CharacterSkin driver = Resources.Load("Skin_TruckDriver", typeof(CharacterSkin)) as CharacterSkin;
		Build.Add<TruckBoss>(truck,
			"_poacher", poacher, "_poacherRenderer", poacher.GetComponentInChildren<MeshRenderer>(),
			"_poacherAnimationTree", poacher.AddComponent<AnimationTree>(), "_truckAnimationTree", truck.AddComponent<AnimationTree>(),
			"_activationTrigger", Tracker("Truck_Activation", truck, new Vector3(-20f, 1f, 0f), new Vector3(10f, 12f, 10f)),
			"_wheels", wheels.ToArray(), "_cameraLimiter", limiter.transform, "_throwingHand", hand.transform,
			"_exhaustParticles", Particles("Exhaust", truck), "_blackExhaustParticles", Particles("Black_Exhaust", truck),
			"_explosionParticles", Particles("Explosion", truck),
			"_smokeParticles", new[] { Particles("Smoke", truck) }, "_fireParticles", new[] { Particles("Fire", truck) },
			"_poacherDetails", new[]
			{
				new TruckBoss.PoacherType { skin = driver, attackType = TruckBoss.AttackType.Thrown, projectilePrefab = _grenadePrefab, throwSoundEvent = "Poacher_Grenade_Throw" },
				new TruckBoss.PoacherType { skin = driver, attackType = TruckBoss.AttackType.Shot, projectilePrefab = _bulletPrefab, laserSightRoot = aim.transform, muzzlePosition = aim.transform, shootSoundEvent = "Poacher_Gun_Shoot" },
				new TruckBoss.PoacherType { skin = driver, attackType = TruckBoss.AttackType.Shot, projectilePrefab = _bulletPrefab, laserSightRoot = aim.transform, muzzlePosition = aim.transform, useDartGunAim = true, spawnHornbill = true, shootSoundEvent = "Poacher_Gun_Shoot" },
			},
			"_aimTransform", aim.transform, "_laserSight", laser, "_hornbillPrefab", _hornbillPrefab,
			"_animationsToPlayOnActivate", new[] { Anim(helicopter, "Fly") },
			"_ramEffectRoot", truck.transform, "_ramEffectPrefab", _effectPrefab, "_timeToVulnerable", 8f);
		// Two triples, with the truck as target. "Attacking" at 0.15 gets a 1-second clip.
		// "Walking" at 2 (2 s and 0 frames) gets floor(2)+1 = a 3-second clip.
		StateEvents(poacher, truck, "Attacking", 0.15f, "OnThrow", "Walking", 2f, "OnNextPoacherArrived");
		// The component is fetched again here because the Build.Add call above discards its
		// result.
		return truck.GetComponent<TruckBoss>();
	}

	/// <summary>The jeep with the caged female rhino: a teaser that drives off, or (with a truck) the chase after the truck.</summary>
	static JeepBoss Jeep(GameObject content, TruckBoss truck)
	{
		GameObject jeep = Build.Object("Jeep_Boss", content);
		jeep.transform.localPosition = new Vector3(truck != null ? 50f : 20f, 1f, 0f);
		GameObject body = Build.Object("Jeep", jeep);
		Anim(body, "DriveLoop", "RamEnding");
		GameObject cage = Build.Object("Cage", jeep);
		Anim(cage, "Idle", "RamEnding");
		GameObject female = Build.Object("Female_Rhino", jeep);
		Anim(female, "IdleTruckLoop", "RamEnding");
		GameObject cues = Build.Object("Sound_Cues", jeep);
		// Unlike StateEvents, this is a plain Unity AnimationEvent, so 0.2 is seconds. It calls
		// FireSoundEvent with "CratePile_Hit", which SoundOnAnimationEvent on the same object
		// receives.
		Anim(cues, "Jeep smash").GetClip("Jeep smash").AddEvent(new AnimationEvent { time = 0.2f, functionName = "FireSoundEvent", stringParameter = "CratePile_Hit" });
		cues.AddComponent<SoundOnAnimationEvent>();
		// The swapper starts with an empty target list.
		Build.Add<TextureSwapper>(jeep, "_targetRenderer", female.AddComponent<MeshRenderer>(), "_swapTargets", new List<TextureSwapper.SwapTarget>());
		return Build.Add<JeepBoss>(jeep, "_cage", cage, "_femaleRhino", female, "_jeep", body,
			"_wheels", new[] { Build.Object("Wheel", body), Build.Object("Wheel", body) },
			"_activationTrigger", Tracker("Jeep_Activation", jeep, Vector3.zero, new Vector3(2f, 4f, 4f)),
			"_truckBoss", truck, "_isTeaser", truck == null, "_soundCues", cues.GetComponent<Animation>(),
			"_acceleration", 3f, "_maxTeaserDistance", 40f, "_runawaySpeed", 6f);
	}

	/// <summary>A hornbill: it wakes when the rhino enters its activation trigger, and mounts when the rhino reaches it.</summary>
	static GameObject Hornbill(GameObject content, Vector3 position, bool prefab)
	{
		GameObject bird = Build.Object("Hornbill", content);
		bird.transform.localPosition = position;
		Build.Object("Body", bird).AddComponent<MeshRenderer>();
		// The truck's bird appears above the truck, ahead of the rhino; a level's bird starts out of sight behind.
		GameObject triggers = prefab ? bird : content;
		Vector3 at = prefab ? Vector3.zero : position;
		Build.Add<Hornbill>(bird, "_animationTree", bird.AddComponent<AnimationTree>(),
			"_activationTrigger", Tracker("Hornbill_Activation", triggers, at + new Vector3(prefab ? -10f : -20f, -5f, 0f), new Vector3(prefab ? 40f : 10f, 40f, 10f)),
			"_missedTrigger", Tracker("Hornbill_Missed", triggers, at + new Vector3(40f, 0f, 0f), Vector3.one),
			"_ridingTrigger", Tracker("Hornbill_Riding", bird, new Vector3(0f, -5f, 0f), new Vector3(2f, 14f, 10f)));
		return bird;
	}

	/// <summary>A pit: the level's ground is cut from x to x2, and ground after it carries on.</summary>
	static void Pit(GameObject content, float x, float x2)
	{
		BoxCollider ground = content.transform.FindChild("Ground").GetComponent<BoxCollider>();
		// The old far edge is read before the ground is resized. The cut assumes the ground starts
		// at x 0.
		float end = ground.transform.localPosition.x + ground.size.x / 2f;
		ground.transform.localPosition = new Vector3(x / 2f, -0.5f, 0f);
		ground.size = new Vector3(x, 1f, 4f);
		// Worked through: ground at x 150 with size 300 ends at 300. Pit(240, 250) leaves the
		// ground spanning 0 to 240, centred at 120, and adds a block centred at 275 that is 50
		// wide, spanning 250 to 300. Centre y -0.5 with height 1 keeps the top at 0.
		Block("Ground_After_Pit", content, new Vector3((x2 + end) / 2f, -0.5f, 0f), new Vector3(end - x2, 1f, 4f), false, "Ground");
	}

	static TriggerTracker Tracker(string name, GameObject parent, Vector3 position, Vector3 size)
	{
		// Every tracker is a box on "Ignore Raycast" with a TriggerTracker, placed relative to
		// parent.
		return Block(name, parent, position, size, true, "Ignore Raycast").AddComponent<TriggerTracker>();
	}

	static ParticleSystem Particles(string name, GameObject parent)
	{
		return Build.Object(name, parent).AddComponent<ParticleSystem>();
	}

	/// <summary>The animation events on an animated object's tree states, held by the game's AnimationEventController
	/// (target null: the animated object): (state, time, function) triples. Its Animation holds a clip per state,
	/// long enough for the event. Times are written as that controller reads them: seconds, then hundredths as
	/// frames (0.15 is 0 s and 15 frames, half a second).</summary>
	static void StateEvents(GameObject animated, GameObject target, params object[] events)
	{
		// playAutomatically is off, so none of the placeholder clips plays by itself.
		Animation animation = animated.AddComponent<Animation>();
		animation.playAutomatically = false;
		var groups = new List<AnimationEventController.AnimationEventGroup>();
		// Reads the arguments in threes; one or two leftover arguments at the end are ignored.
		// Times must be passed as float literals (0.12f): a boxed double fails the float cast.
		for (int i = 0; i + 2 < events.Length; i += 3)
		{
			string state = (string)events[i];
			float time = (float)events[i + 1];
			// The clip is made one second longer than the whole seconds of the time: 0.15 gives 1
			// s, and 2 gives 3 s.
			animation.AddClip(new AnimationClip(state, Mathf.Floor(time) + 1f), state);
			var added = new AnimationEventController.AddedAnimationEvent
			{
				eventType = AnimationEventController.AddedAnimationEvent.AddedEventType.FunctionCall,
				eventTime = time, functionName = (string)events[i + 2], stringParameter = "", targetObject = target,
			};
			// Each state gets its own group with exactly one function-call event, and its string
			// parameter is empty.
			groups.Add(new AnimationEventController.AnimationEventGroup { clipName = state, events = new[] { added } });
		}
		Build.Add<AnimationEventController>(animated, "subject", animation, "_eventGroups", groups);
	}

	/// <summary>An Animation holding one-second placeholder clips of these names.</summary>
	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation animation = go.AddComponent<Animation>();
		animation.playAutomatically = false;
		// At least one clip name is required. The first one becomes the default clip, and an empty
		// list fails on clips[0].
		foreach (string clip in clips) animation.AddClip(new AnimationClip(clip, 1f), clip);
		animation.clip = animation.GetClip(clips[0]);
		return animation;
	}
}
