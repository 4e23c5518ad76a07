/*
 * Adds RandomPicker support for GameObjects by adding each object's S component. An object without
 * one is logged as an error and skipped.
 */
using UnityEngine;

public class RandomBehaviourPicker<S> : RandomPicker<S> where S : MonoBehaviour, ISpawnChance
{	
	public void Add (GameObject[] objects)
	{
		foreach (GameObject obj in objects)
		{
			S behaviour = obj.GetComponent<S>();
			
			if (behaviour != null)
			{
				Add(behaviour);
			}
			else
			{
				DebugUtils.LogError("GameObject " + obj.name + " does not contain a component of type " + typeof(S).Name);
			}
		}
	}
}
