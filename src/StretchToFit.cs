/*
 * Sizes the sibling sprite to fill the orthographic camera's view. Height is twice
 * orthographicSize and width is that times the screen aspect, e.g. size 5 at 1920x1080 gives about
 * 17.8 by 10.
 */
using UnityEngine;

public class StretchToFit : MonoBehaviour
{
	[SerializeField]
	private Camera _targetCamera;
	
	private SpriteBase _sprite;
	
	private void Start ()
	{
		_sprite = GetComponent<SpriteBase>();
		
		float width = (float)Screen.width / Screen.height * _targetCamera.orthographicSize * 2;
		float height = _targetCamera.orthographicSize * 2;
		
		_sprite.SetSize(width, height);
		_sprite.SetUVs(new Rect(0, 0, 1.0f, 1.0f));
	}
}
