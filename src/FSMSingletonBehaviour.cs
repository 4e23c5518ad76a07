/*
 * Singleton component that owns an FSM over state type T. Awake builds it from the serialized
 * initial state and attaches the enter and exit hooks, and Start runs the machine's update routine
 * as a coroutine on this object.
 */
using System;
using UnityEngine;

public class FSMSingletonBehaviour<S,T> : SingletonBehaviour<S> where S : MonoBehaviour
														where T : struct, IConvertible, IComparable
{
	public FSM<T> stateMachine { get; private set; }

	[SerializeField]
	private T _initialState;

	////

	public override void Awake()
	{
		base.Awake();

		stateMachine = new FSM<T>(_initialState);
		stateMachine.onStateEnter += OnStateEnter;
		stateMachine.onStateExit += OnStateExit;
	}

	protected virtual void Start()
	{
		StartCoroutine(stateMachine.UpdateRoutine());
	}

	////
	
	protected virtual void OnStateEnter(T oldState, T newState)
	{

	}
	
	protected virtual void OnStateExit(T oldState, T newState)
	{
		
	}
}
