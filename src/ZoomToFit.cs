/*
 * Scales the sibling sprite to the full width of the camera's view while keeping its own aspect
 * ratio, so its height may overflow or fall short of the screen.
 */
using UnityEngine;

public class ZoomToFit : MonoBehaviour
{
	[SerializeField]
	private Camera _targetCamera;
	
	private SpriteBase _sprite;
	
	// Use this for initialization
	void Start ()
	{
		_sprite = GetComponent<SpriteBase>();
		
		float width = (float)Screen.width / Screen.height * _targetCamera.orthographicSize * 2;
		float height = _sprite.height / _sprite.width * width;
		
		_sprite.SetSize(width, height);
	}
}
