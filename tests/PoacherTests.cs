// Poachers and hazards, the bosses, the hornbill and the tutorial, run from the player with a user's input
// alone; the animation events come by themselves from the states that carry them.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

public class PoacherTests
{
	static Rhino Player { get { return GameController.instance.player; } }

	static void Run(params string[] commands)
	{
		foreach (string command in commands) Commands.Execute(command);
	}

	/// <summary>Opens a level from the dev launcher and presses Play.</summary>
	static void Play(int world, int level)
	{
		OpenLevel(world, level);
		GameRun.Play();
	}

	static Enemy.State Poacher(string name)
	{
		return GameObject.Find(name).GetComponent<Enemy>().stateMachine.state;
	}

	[Fact]
	public void PoachersDieToAChargeAndWearTheRhinoDownUntilTheLevelReloadsBehindTheFailScreen()
	{
		Play(1, 0);
		Run("wait 12.4", "swipe right", "wait 1");
		Assert.Equal(Enemy.State.Dead, Poacher("Melee_Poacher"));
		Assert.Equal("1", Text("Poachers"));
		Run("wait 1.8");
		Assert.Equal(2, Player.healthPoints);
		Run("wait 5");
		Assert.Equal(1, Player.healthPoints);
		Assert.Equal(Enemy.State.Victory, Poacher("Poison_Poacher"));
		Run("wait 9.5");
		Assert.Equal(0, Player.healthPoints);
		Assert.Equal(Rhino.State.Dead, Player.stateMachine.state);
		Assert.Equal(GameController.State.GameOver, GameController.instance.stateMachine.state);
		Assert.Empty(Object.FindObjectsOfType(typeof(Projectile)));
		Run("wait 3");
		Assert.NotNull(GameObject.Find("Fail Loading Panel"));
		Assert.Equal(GameController.State.Loading, GameController.instance.stateMachine.state);
		Assert.Equal(0, Host.exceptionCount);

		// A truck ram's flash while a poacher ram's flash still runs.
		float step = Time.fixedDeltaTime;
		Player.SendMessage("OnHitRamTrigger");
		Run("wait 0.6");
		Player.SendMessage("OnTruckRamTrigger");
		Run("wait 2");
		Assert.Equal(step, Time.fixedDeltaTime);
	}

	[Fact]
	public void TheTrapAndSpikesTakeHealthTheRhinoRecoversFromAndThePitKillsItAtItsLast()
	{
		Play(1, 0);
		At("14.2 swipe down", "15.5");
		Assert.Equal(Enemy.State.Dead, Poacher("Melee_Poacher"));
		Assert.Equal("1", Text("Poachers"));
		// Under the gunman's shot, over the poison cloud, then into the snap trap.
		At("17.8 swipe down", "21.5 swipe up", "33.4");
		Assert.Equal(2, Player.healthPoints);
		Assert.True(Player.invunerable);
		Assert.Equal(Rhino.State.Running, Player.stateMachine.state);
		// Over the obstacle, then onto the spikes.
		At("33.6 swipe up", "36.8");
		Assert.Equal(1, Player.healthPoints);
		Assert.Equal(Rhino.State.SpikeDeath, Player.stateMachine.state);
		At("37.8");
		Assert.Equal(Rhino.State.Recovering, Player.stateMachine.state);
		At("38.8");
		Assert.Equal(Rhino.State.Running, Player.stateMachine.state);
		At("43.8");
		Assert.Equal(0, Player.healthPoints);
		Assert.Equal(Rhino.State.Dead, Player.stateMachine.state);
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying && a.clip != null && a.clip.name == "Music_Level_Lose");
		Run("wait 3");
		Assert.NotNull(GameObject.Find("Fail Loading Panel"));
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void TheTruckThrowsAndIsRammedUntilItExplodesAndTheLevelEnds()
	{
		Play(1, 2);
		At("14");
		TruckBoss truck = Object.FindObjectOfType(typeof(TruckBoss)) as TruckBoss;
		Assert.Equal(TruckBoss.State.Active, truck.stateMachine.state);
		Assert.Null(Object.FindObjectOfType(typeof(JeepBoss)));
		// The thrower's throw comes from its attack's animation event; the rhino jumps the grenade.
		At("15.5");
		Rigidbody grenade = ((Projectile)Object.FindObjectOfType(typeof(Projectile))).rigidbody;
		Assert.True(grenade.velocity.y > 0f);
		At("16.3 swipe up", "22");
		// Each ram brings the next poacher, who arrives by his walk's animation event.
		for (int round = 0; round < 3; round++)
		{
			Charges(6);
			Run("wait 1");
			Assert.Equal(2 - round, truck.hitPoints);
			Run("wait 8");
		}
		Assert.Equal(TruckBoss.State.Dead, truck.stateMachine.state);
		Assert.NotEqual(GameController.State.Running, GameController.instance.stateMachine.state);
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void BeatingTheFinalBossRamsTheJeepAndBringsInTheGameFinishedScreen()
	{
		Play(4, 2);
		// Over the grenade, four charges to the first ram, over the obstacle, then charges while the truck drops back.
		At("16.3 swipe up", "19");
		Charges(4);
		At("27.6 swipe up", "33.5");
		Charges(5);
		At("49.5");
		Charges(6);
		Assert.Equal(JeepBoss.State.Smashed, ((JeepBoss)Object.FindObjectOfType(typeof(JeepBoss))).stateMachine.state);
		// The smash's animation event ends the level; a touch skips the tally to the game-finished screen.
		Run("wait 4", "touch", "wait 3");
		Assert.NotNull(GameObject.Find("Game_Finished_Panel"));
		Run("tap Finished_WWF", "wait 6");
		Assert.Equal("newMainMenu", Application.loadedLevelName);
		Assert.Equal(0, Host.exceptionCount);
	}

	[Fact]
	public void TheHornbillIsRiddenUntilTheRhinoIsHurt()
	{
		Play(1, 1);
		At("13");
		Hornbill hornbill = (Hornbill)Object.FindObjectOfType(typeof(Hornbill));
		Assert.Equal(Hornbill.State.Riding, hornbill.stateMachine.state);
		Assert.Same(hornbill, Player.currentHornbill);
		// The first poacher's strike lands on the rider's hornbill.
		At("15.5");
		Assert.Null(Player.currentHornbill);
		Assert.Equal(Hornbill.State.Exiting, hornbill.stateMachine.state);
		Assert.Equal(3, Player.healthPoints);
	}

	[Fact]
	public void TutorialTipsStopTimeUntilTheirActionAndTheControlsUnlockAtTheirTrigger()
	{
		GameRun.Start();
		Run("wait 4", "tap Comic Next(Clone)", "wait 1", "tap Comic Next(Clone)", "wait 1", "tap Comic Next(Clone)", "wait 14");
		Assert.NotNull(GameObject.Find("Start Tip"));
		Assert.True(Time.timeScale < 0.1f);
		Run("frames 1", "touch", "wait 0.5");
		Assert.Null(GameObject.Find("Start Tip"));
		Assert.Equal(1f, Time.timeScale);
		Run("swipe up", "wait 1");
		Assert.Equal(Rhino.State.Running, Player.stateMachine.state);
		Run("wait 3");
		Assert.NotNull(GameObject.Find("Jump Tip"));
		Run("swipe up");
		Assert.Equal(Rhino.State.Jumping, Player.stateMachine.state);
		Assert.True(TutorialController.instance.controlsLocked);
		Run("wait 3.5", "swipe down", "wait 3", "swipe right", "wait 3");
		Assert.Equal(Enemy.State.Dead, Poacher("Tutorial_Poacher"));
		Assert.False(TutorialController.instance.controlsLocked);
		Assert.Equal(0, Host.exceptionCount);
	}
}
