/*
 * Singleton component that never creates itself: instance stays null until an object in the scene
 * runs Awake. Later copies destroy their own game object, and OnDestroy clears the slot only for
 * the registered instance.
 */
using UnityEngine;

public abstract class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

    protected SingletonBehaviour(){}

    public static T instance
    {
		get { return _instance; }
    }

	public static bool hasInstance
    {
		get { return (instance != null); }
    }

    public virtual void Awake()
    {
		if (_instance == null)
        {
			_instance = this as T;
        }
        else
        {
			Destroy(gameObject);
            return;
        }
    }

	public virtual void OnDestroy()
	{
		if (_instance == this as T)
		{
			_instance = null;
		}
	}
}
