// Stand-in for Unity's LayerMask: a 32-bit layer mask with the layer name table.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		// Unity's built-in layer names; the rest are unnamed unless the player names them.
		public static readonly string[] layerNames = new string[32] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? layerNames[layer] : ""; }
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < 32; i++) if (layerNames[i] == layerName) return i;
			return -1;
		}

		public static implicit operator int(LayerMask m) { return m.m_Mask; }
		public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.m_Mask = i; return m; }
	}
}
