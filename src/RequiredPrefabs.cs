using System;
using UnityEngine;

public class RequiredPrefabs : MonoBehaviour
{
	[Serializable]
	public class PrefabInstance
	{
		public GameObject prefab;
		public Vector3 position = Vector3.zero;
		public Quaternion rotation = Quaternion.identity;
	}
	
	[SerializeField]
	private PrefabInstance[] _requiredPrefabs;
	
	private void Awake ()
	{
		EnforceUnique unique = GetComponent<EnforceUnique>();
		// Duplicates skip spawning so required prefabs are built once.
		if (unique != null && !unique.Enforce())
		{
			// This object is a duplicate so don't do anything, just return
			return;
		}
		
		foreach (PrefabInstance instance in _requiredPrefabs)
		{
			if (instance.prefab != null)
			{
				EnforceUnique instanceUnique = instance.prefab.GetComponent<EnforceUnique>();
				
				// Prefabs with no EnforceUnique are always instantiated; unique ones only when no
				// copy is present.
				if (instanceUnique == null || !instanceUnique.OtherExists())
				{
					// The level didn't get loaded through the loader, so build it manually
					DebugUtils.Log("Instantiating required prefab: " + instance.prefab.name);
					Instantiate(instance.prefab, instance.position, instance.rotation);
				}
			}
			
		}
	}
}
