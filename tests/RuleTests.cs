/*
 * Exercises the generic state machine FSM and Framework.GameTimer. The FSM test runs the machine's
 * UpdateRoutine as a coroutine on an empty component, then uses logs and counters to see which
 * handlers fire on a state change and which per-state routines from onStateUpdate start, restart
 * or get cut off. The timer test steps a one-second timer by hand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	enum Phase { A, B, C }

	class Runner : MonoBehaviour { }

	[Fact]
	public void StateMachineFiresExitThenEnterAndRunsTheCurrentStatesRoutine()
	{
		GameRun.NewSave();
		var fsm = new FSM<Phase>(Phase.A);
		var log = new List<string>();
		fsm.onStateExit += (from, to) => log.Add("exit " + from);
		fsm.onStateEnter += (from, to) => log.Add("enter " + to);
		int bRuns = 0, cStarted = 0, cFinished = 0;
		fsm.onStateUpdate[Phase.B] = () => Once(() => bRuns++);
		fsm.onStateUpdate[Phase.C] = () => Slow(() => cStarted++, () => cFinished++);
		new GameObject("runner").AddComponent<Runner>().StartCoroutine(fsm.UpdateRoutine());

		fsm.state = Phase.B;
		// Assigning the state the machine already has fires no handlers, so the log holds a single
		// exit/enter pair.
		fsm.state = Phase.B;
		Assert.Equal(new[] { "exit A", "enter B" }, log);
		Host.RunFrames(5);
		Assert.True(bRuns >= 2, "a routine that ends without a change is started again");

		fsm.state = Phase.C;
		Host.RunSeconds(0.5f);
		Assert.Equal(1, cStarted);
		Assert.Equal(0, cFinished);
		// Leaving C before its one-second wait ends stops C's routine, so end never runs, even
		// after another full second.
		fsm.state = Phase.A;
		Host.RunSeconds(1f);
		Assert.Equal(0, cFinished);
	}

	static IEnumerator Once(System.Action action)
	{
		action();
		yield return null;
	}

	static IEnumerator Slow(System.Action start, System.Action end)
	{
		start();
		yield return new WaitForSeconds(1f);
		end();
	}

	[Fact]
	public void GameTimerAdvancesOnlyWhileRunning()
	{
		var timer = new Framework.GameTimer(1f);
		timer.Update(0.5f);
		Assert.False(timer.hasFinished);
		timer.StopTimer();
		timer.Update(1f);
		Assert.Equal(0.5f, timer.GetTimePassed(), 3);
		timer.StartTimer();
		// The timer now has 0.5 s plus 0.6 s, which passes its 1 s length, and the remaining time
		// reads 0 rather than -0.1.
		timer.Update(0.6f);
		Assert.True(timer.hasFinished);
		Assert.Equal(0f, timer.GetTimeRemaining());
		timer.Reset();
		Assert.False(timer.hasFinished);
		Assert.True(timer.running);
		Assert.True(new Framework.GameTimer(0f).hasFinished);
	}
}
