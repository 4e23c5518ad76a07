/*
 * Base for components that create themselves on first access. The instance property finds or makes
 * a "_Singletons" host object and adds a new child carrying T, named after T's full type name.
 * Awake keeps the first instance and destroys the game objects of later copies.
 */
using UnityEngine;

public abstract class AutoSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	protected AutoSingletonBehaviour(){}
	
    public static T instance
    {
		get
        {
			if (_instance == null)
			{
				// In the editor outside play mode, no object is created and instance returns null.
				if (!Application.isEditor || Application.isPlaying)
	            {
					GameObject singletonHost = GameObject.Find("_Singletons");
	                if (singletonHost == null)
	                {
	                    singletonHost = new GameObject("_Singletons");
	                }
	  
					// AddComponent runs Awake immediately, and Awake has already stored _instance
					// before this assignment.
					_instance = new GameObject(string.Empty + typeof(T)){ transform = { parent = singletonHost.transform} }.AddComponent<T>();
	            }
			}
    
            return _instance;
        }
    }

    public static bool hasInstance
    {
		get { return (_instance != null); }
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
			Destroy(_instance.gameObject);
			_instance = null;
		}
	}
}
