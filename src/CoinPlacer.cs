/*
 * Keeps a list of coin placements, each holding a coin object, its height, its base height and a
 * prefab index, and counts how many placements use a given prefab index.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinPlacer : MonoBehaviour {
	[System.Serializable]
	public class Placement {
		public int height;
		public GameObject coin;
		
		public float baseHeight;
		public int prefabIndex;
	}
	
	public LayerMask groundMask;
	
	public List<GameObject> coinPrefabs = new List<GameObject>();
	public Vector2 spacing = new Vector2(4f, 1f);
	
	[HideInInspector]
	public List<Placement> placements = new List<Placement>();
	
	/// <summary>
	/// Scans every placement, so an index that no placement uses, including a negative one, returns
	/// 0.
	/// </summary>
	public int CountCoins( int prefabIndex ) {
		int count = 0;
		
		foreach(Placement p in placements) {
			if(p.prefabIndex == prefabIndex) {
				++count;
			}
		}
		
		return count;
	}
}
