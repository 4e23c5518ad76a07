// Stand-in for SpriteManager 2's SpriteBase, Sprite and PackedSprite: state only (size, UVs, colour).
using UnityEngine;

public class SpriteBase : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public Color color = Color.white;
	public bool isClone;

	public Color Color { get { return color; } }

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public void SetUVs(Rect uvs)
	{
		uvRect = uvs;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

// The global Sprite of SpriteManager 2 (not UnityEngine's).
public class Sprite : SpriteBase
{
}

public class PackedSprite : SpriteBase
{
}
