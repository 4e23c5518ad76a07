/*
 * Named state with an optional callback taking the elapsed time; Update does nothing when no
 * callback was given.
 */
using System;

[Serializable]
public class FSMState 
{
	public delegate void UpdateDelegate(float timeDelta);

	public string name;
	private UpdateDelegate _updateDelegate;

	public FSMState(string stateName, UpdateDelegate del = null)
	{
		name = stateName;
		_updateDelegate = del;
	}

	public void Update(float timeDelta)
	{
		if (_updateDelegate != null) _updateDelegate(timeDelta);
	}
}
