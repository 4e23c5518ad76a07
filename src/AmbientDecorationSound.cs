/*
 * Fires one sound event when the game camera passes this object: each frame the object's x offset
 * from the camera is compared with the last frame's, and after firing the component disables
 * itself.
 */
using UnityEngine;
using System.Collections;

public class AmbientDecorationSound : MonoBehaviour
{
	[SerializeField] private string _eventToPlay = string.Empty;
	
	private float _relativePosition = 0f;
	private bool _fired = false;
	// Use this for initialization
	private IEnumerator Start ()
	{
		yield return null;
		_relativePosition = transform.position.x - GameController.instance.gameCamera.transform.position.x;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (!_fired)
		{
			float newRelativePosition = transform.position.x - GameController.instance.gameCamera.transform.position.x;
			// Needs a sign change from positive to negative while Running, e.g. 0.3 last frame
			// then -0.2 now.
			if (newRelativePosition < 0f && _relativePosition > 0f && GameController.instance.stateMachine.state == GameController.State.Running)
			{
				SoundController.FireEvent(_eventToPlay);
				_fired = true;
				enabled = false;
			}
			_relativePosition = newRelativePosition;
		}
	}
}
