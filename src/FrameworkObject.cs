using UnityEngine;

public class FrameworkObject : SingletonBehaviour<FrameworkObject>
{
	// the idea is to be able to call purge from any MonoBehaviour and have the
	// actual unloading happen in a later frame.
	protected static bool purgeQueued = false;

	public override void Awake()
	{
		// A second copy destroys itself, so only the first, persistent instance keeps running.
		if (hasInstance)
		{
			Destroy(gameObject);
			return;
		}
		
		base.Awake();
		DontDestroyOnLoad(gameObject);
		
		// override the quality setting to 60 FPS max
		Application.targetFrameRate = 60;
	}

	// queue a memory purge to happen in a later frame.
	public static void QueueMemoryPurge()
	{
		// Repeated calls before the next purge collapse into one unload.
		purgeQueued = true;
	}

	// purge unused assets if queued.
	// We call this in places where we don't want the memory hitch to be noticed.
	public static void PurgeIfQueued()
	{
		if (purgeQueued)
		{
			PurgeUnusedAssets();
		}
	}

	// logs and unloads unused assets.
	public static void PurgeUnusedAssets()
	{
		DebugUtils.Log("Unloading unused assets...");
		Resources.UnloadUnusedAssets();
		// The flag is cleared here, so a direct purge also satisfies a queued one.
		purgeQueued = false;
	}

	public void PurgeUnusedAssets(string message)
	{
		PurgeUnusedAssets();
	}
}
