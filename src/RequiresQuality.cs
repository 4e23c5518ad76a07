/*
 * Each time the object is enabled, deactivates it if the current quality level is below
 * requiredQualityLevel.
 */
using UnityEngine;

public class RequiresQuality : MonoBehaviour
{
	public int requiredQualityLevel = 0;
	
	// Use this for initialization
	private void OnEnable ()
	{
		if (requiredQualityLevel > QualitySettings.GetQualityLevel())
		{
			gameObject.active = false;
		}
	}
}
