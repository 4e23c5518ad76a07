// Stand-in for the AnimationTree plugin (AnimationTree, AT_State, AT_Animation): state only.
// SendRequest("ToX") moves the tree to state "X", ControlVariables keep their values, SetState resets.
// A state lasts as long as the clip of its name on the tree's Animation (a placeholder with a length; a state
// without one lasts on): asking for the state that is playing carries it on, asking again once it has played
// out starts it again. The animation events of the state's clip, held by the game's AnimationEventController
// on the tree's object, are fired once the state has played for their time.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationTree : MonoBehaviour
{
	public Transform _rootBone;
	public string currentStateName = string.Empty;
	public AT_State currentState;
	public string lastRequest = string.Empty;
	[SerializeField] private AT_ControlVariables _controlVariables = new AT_ControlVariables();
	private float _stateTime;

	public AT_ControlVariables ControlVariables { get { return _controlVariables; } }

	private void Awake()
	{
		if (_rootBone == null)
			_rootBone = transform;
	}

	public void SendRequest(string request)
	{
		lastRequest = request;
		string stateName = request.StartsWith("To") ? request.Substring(2) : request;
		AnimationClip clip = animation != null ? animation.GetClip(stateName) : null;
		if (stateName == currentStateName && (clip == null || _stateTime < clip.length))
			return;
		currentStateName = stateName;
		_stateTime = 0f;
		currentState = null;
		foreach (AT_State state in GetComponentsInChildren<AT_State>())
		{
			if (state.name == currentStateName)
				currentState = state;
		}
	}

	public void SetState(AT_State state)
	{
		currentState = state;
		currentStateName = state != null ? state.name : string.Empty;
		_stateTime = 0f;
	}

	private void Update()
	{
		float from = _stateTime;
		_stateTime += Time.deltaTime;
		AnimationEventController controller = GetComponent<AnimationEventController>();
		AnimationEventController.AddedAnimationEvent[] events = controller != null ? controller.GetEventsForClip(currentStateName) : null;
		if (events == null)
			return;
		foreach (AnimationEventController.AddedAnimationEvent added in events)
		{
			if (added.eventTime >= from && added.eventTime < _stateTime)
				added.FireEvent();
		}
	}

	public void ForceUpdateAnimation()
	{
	}
}

[Serializable]
public class AT_ControlVariables
{
	public List<AT_ControlVariable> variables = new List<AT_ControlVariable>();

	public AT_ControlVariable GetVariable(string name)
	{
		AT_ControlVariable variable = variables.Find(v => v.name == name);
		if (variable == null)
		{
			variable = new AT_ControlVariable();
			variable.name = name;
			variables.Add(variable);
		}
		return variable;
	}

	public void SetValue(string name, float value)
	{
		GetVariable(name).Value = value;
	}
}

[Serializable]
public class AT_ControlVariable
{
	public string name;
	public float Value;
}

// A state node of the tree; its name is its GameObject's name.
public class AT_State : MonoBehaviour
{
}

public class AT_Animation : MonoBehaviour
{
}
