/*
 * Stores device model names by quality tier and three quality level numbers, from 3 for high to 1
 * for low. Start does nothing with them.
 */
using UnityEngine;

public class QualityController : MonoBehaviour
{	
	[SerializeField]
	private string[] _lowQualityModelsArray = new string[] {"iPad1Gen", "iPhone4", "iPhone3GS", "iPodTouch4Gen" };
	[SerializeField]
	private string[] _highQualityModelsArray = new string[] {"iPad2Gen", "iPhone4S", "iPhone5"};
	
	[HideInInspector]
	public int highQualityLevel = 3;
	[HideInInspector]
	public int mediumQualityLevel = 2;
	[HideInInspector]
	public int lowQualityLevel = 1;

	// Use this for initialization
	void Start ()
	{		
	}
}
