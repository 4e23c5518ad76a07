/*
 * Holds the one registered purchase system, keeps only the first registration, and loads the
 * product database before calling Initialise on it.
 */
using UnityEngine;

public static class PurchaseSystem
{
    static PurchaseSystemBase _instance = null;

	public static PurchaseSystemBase instance
	{
		get
		{
			return _instance;
		}
	}

	public static bool hasInstance
	{
		get
		{
			return _instance != null;
		}
	}
		
	public static void RegisterSystem(PurchaseSystemBase system)
	{
		// Later registrations are ignored without any message.
		if(_instance == null)
        {
			_instance = system;
			
		    // Products load before Initialise so the system can query them; with no
		    // PurchaseDatabase, products stays null.
		    if(PurchaseDatabase.hasInstance)
		    {
			    PurchaseDatabase.instance.LoadProducts();
		    }
		    
		    _instance.Initialise();
		}
    }
}
