/*
 * Provides a free-flying camera toggled by a key: switching on copies the main camera's pose and
 * projection settings, freezes Time.timeScale and disables every other enabled camera, and
 * switching off restores the saved time scale and re-enables exactly the cameras it turned off.
 * While on, the mouse, scroll wheel and WASD keys steer it each frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class MarketingCamera : MonoBehaviour
{
	private bool _enabled;
	private float _savedTimescale;
	private List<Camera> _disabledCameras;

    [SerializeField]
    private KeyCode _pauseButton = KeyCode.Alpha0;
	[SerializeField]
	private float _mouseSensitivity = 0.1f;
    [SerializeField]
    private float _scrollSensitivity = 3;

	private void Awake()
	{
		_disabledCameras = new List<Camera>();
		// Starts disabled so it renders nothing until the first toggle; DontDestroyOnLoad keeps it
		// alive across scene loads.
		camera.enabled = false;
		_enabled = false;
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (Input.GetKeyDown(_pauseButton))
		{
			if (Camera.main != null)
			{
				transform.position = Camera.main.transform.position;
				transform.rotation = Camera.main.transform.rotation;
				camera.fov = Camera.main.fov;
				camera.near = Camera.main.near;
				camera.far = Camera.main.far;
				camera.cullingMask = Camera.main.cullingMask;
				camera.isOrthoGraphic = Camera.main.isOrthoGraphic;
                camera.layerCullDistances = Camera.main.layerCullDistances;
                camera.layerCullSpherical = Camera.main.layerCullSpherical;
                camera.useOcclusionCulling = Camera.main.useOcclusionCulling;
			}
			
			_enabled = !_enabled;
			camera.enabled = _enabled;

			if (_enabled)
			{
				// The previous scale is saved before freezing so the toggle-off branch restores it
				// rather than assuming 1.
				_savedTimescale = Time.timeScale;
				Time.timeScale = 0.0f;
			}
			else
			{
				Time.timeScale = _savedTimescale;
			}

			if (_enabled)
			{
				Object[] allCameras = FindObjectsOfType(typeof(Camera));
				foreach (Object anObject in allCameras)
				{
					if (anObject == camera)
						continue;
					Camera c = anObject as Camera;
					// Only cameras that are both enabled and on an active object are switched off
					// and recorded, so cameras already off stay off when the list is replayed.
					if (c.enabled && c.gameObject.active)
					{
						c.enabled = false;
						_disabledCameras.Add(c);
					}
				}
			}
			else
			{
				foreach (Camera c in _disabledCameras)
				{
					c.enabled = true;
				}
				_disabledCameras.Clear();
			}
		}
		if (_enabled)
		{
			if (Input.GetMouseButton(1))
			{
				transform.RotateAround(Vector3.up, _mouseSensitivity * Input.GetAxis("Mouse X"));
				transform.RotateAround(transform.right, -_mouseSensitivity * Input.GetAxis("Mouse Y"));
			}
			if (Input.GetMouseButton(2))
			{
				transform.position += transform.up * _mouseSensitivity * Input.GetAxis("Mouse Y");
                transform.position += transform.right * _mouseSensitivity * Input.GetAxis("Mouse X");
			}
			if (Input.GetKey(KeyCode.A))
			{
				// Keyboard movement is one world unit per frame along the camera's own axes and is
				// not scaled by time, so it still works while the game is frozen.
				transform.position -= transform.right;
			}
			if (Input.GetKey(KeyCode.D))
			{
				transform.position += transform.right;
			}
			if (Input.GetKey(KeyCode.S))
			{
				transform.position -= transform.forward;
			}
			if (Input.GetKey(KeyCode.W))
			{
				transform.position += transform.forward;
			}
            // Scroll zooms through field of view, clamped to 1 to 179 degrees: at 60 degrees, one
            // scroll unit with sensitivity 3 gives 57.
            camera.fov = Mathf.Clamp(camera.fov - _scrollSensitivity * Input.GetAxis("Mouse ScrollWheel"), 1.0f, 179.0f);
		}
	}
}
