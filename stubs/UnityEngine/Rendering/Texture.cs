// Stand-in for Unity's Texture and Texture2D: nothing is held or uploaded.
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
}
