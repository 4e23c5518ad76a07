/*
 * Holds placement settings for a decoration, including width, spacing, slope limit, a background
 * flag, and a spawn chance exposed through ISpawnChance.
 */
using UnityEngine;

public class Decoration : MonoBehaviour , ISpawnChance
{
	public float width = 1;
	public float minSpacing;
	public float maxInclination = 90;
	public bool backgroundBlocker;

    [SerializeField]
    private float _spawnChance = 1;

    public float spawnChance { get { return _spawnChance; } }
    /// <summary>
    /// Width is scaled by local x scale, so a width of 2 at scale 1.5 gives 3.
    /// </summary>
    public float transformedWidth 
	{ 
		get 
		{ 
			return width * transform.localScale.x; 
		} 
	}
}
