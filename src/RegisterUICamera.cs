/*
 * On Start, registers this camera with UIManager at the set index, masked to this object's layer.
 * On destroy it removes the camera, but only if it was registered.
 */
using UnityEngine;

public class RegisterUICamera : MonoBehaviour
{
	[SerializeField]
	private int _cameraIndex;
	
	private bool _registered;
	
	// Use this for initialization
	private void Start ()
	{
		if (UIManager.instance != null)
		{
			UIManager.instance.AddCamera(camera, 1 << gameObject.layer, float.PositiveInfinity, _cameraIndex);
			_registered = true;
		}
		
	}
	
	private void OnDestroy()
	{
		if (UIManager.Exists() && _registered)
		{
			UIManager.instance.RemoveCamera(_cameraIndex);
		}
	}
}
