/*
 * Creates one T with its parameterless constructor on first access and returns that same object
 * afterwards.
 */
using UnityEngine;

public abstract class Singleton<T> where T : class, new()
{
	protected static T _instance;

	protected Singleton(){}
	
	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();

			return _instance;
		}
	}
}
