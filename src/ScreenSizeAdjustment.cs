using UnityEngine;

public class ScreenSizeAdjustment : MonoBehaviour {
	
	[SerializeField]
	bool _adjustLayout = false;
	
	void Start () 
	{
		AdjustToResolution();
	}

	/// <summary>
	/// for adjusting the layout to cope with the
	/// varying screen resolutins ...
	/// </summary>
	void AdjustToResolution ()
	{
		if (_adjustLayout)
		{
			int setWidth = 1024;
			float currentWidth = Screen.width;
			float currentHeight = Screen.height;
			// Scales the camera so that 1024 units span the screen width. For example, at
			// 2048x1536 the result is 0.5 × 768 = 384.
			camera.orthographicSize = setWidth/currentWidth * (currentHeight/2);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
