/*
 * On Start, including in edit mode, resets the sibling SpriteBase's UVs to the full 0–1 rectangle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NormaliseSpriteUVs : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		ResetUVs();
	}
	
	public void ResetUVs ()
	{
		SpriteBase sprite = GetComponent<SpriteBase>();
		
		if (sprite != null)
		{
			sprite.SetUVs(new Rect(0,0,1,1));
		}
	}
}
