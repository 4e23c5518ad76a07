using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A state machine over an enum. Setting state fires onStateExit then onStateEnter at once (doing
/// nothing if the state is unchanged). UpdateRoutine, run by the owner as a coroutine, steps the
/// current state's routine each frame, restarts it when it ends and drops it when the state changes.
/// </summary>
public class FSM<T> where T : struct, IConvertible, IComparable
{
	public delegate void StateChangeDelegate(T oldState, T newState);

	public StateChangeDelegate onStateEnter;
	public StateChangeDelegate onStateExit;
	public Dictionary<T, Func<IEnumerator>> onStateUpdate;

	private T _state;
	// Counts state changes, so a routine can tell that the state moved on (even and back) under it.
	private int _changes;

	public FSM(T initial)
	{
		_state = initial;
		onStateUpdate = new Dictionary<T, Func<IEnumerator>>();
	}

	public T state
	{
		get { return _state; }
		set
		{
			if (EqualityComparer<T>.Default.Equals(_state, value)) return;

			T oldState = _state;
			_state = value;
			_changes++;
			if (onStateExit != null) onStateExit(oldState, value);
			if (onStateEnter != null) onStateEnter(oldState, value);
		}
	}

	public IEnumerator UpdateRoutine()
	{
		while (true)
		{
			int changes = _changes;
			bool yielded = false;
			Func<IEnumerator> update;
			IEnumerator routine = null;
			if (onStateUpdate.TryGetValue(_state, out update) && update != null)
				routine = update();

			while (routine != null && changes == _changes && routine.MoveNext())
			{
				yielded = true;
				object current = routine.Current;
				float wait = WaitLength(current);
				if (wait < 0f)
				{
					yield return current;
					continue;
				}
				// Waits are counted here, a frame at a time, so a state change ends them at once.
				for (float passed = 0f; passed < wait && changes == _changes; passed += Time.deltaTime)
					yield return null;
			}

			// A routine that ended without yielding (or no routine) waits for the next frame.
			if (!yielded)
				yield return null;
		}
	}

	// The length of a WaitForSeconds, or -1 for any other yield.
	static float WaitLength(object yielded)
	{
		if (!(yielded is WaitForSeconds)) return -1f;
		foreach (FieldInfo field in yielded.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (field.FieldType == typeof(float)) return (float)field.GetValue(yielded);
		}
		return -1f;
	}
}
