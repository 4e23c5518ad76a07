// Stand-in for Unity's Texture, Texture2D and RenderTexture: nothing is held or uploaded.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
		public Texture2D() { }
	}

	public class RenderTexture : Texture
	{
	}
}
