// Stand-in for Unity's Light and Projector: settings only; nothing is lit or projected.
using System;

namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		[SerializeField] LightType m_Type = LightType.Point;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_Intensity = 1f;
		[SerializeField] float m_Range = 10f;
		[SerializeField] float m_SpotAngle = 30f;
		[SerializeField] LightShadows m_Shadows;
		[SerializeField] int m_CullingMask = -1;

		public LightType type { get { return m_Type; } set { m_Type = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
		public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
	}

	public class Projector : Behaviour
	{
		[SerializeField] int m_IgnoreLayers;
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 10f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_AspectRatio = 1f;
		[SerializeField] float m_NearClipPlane = 0.1f;
		[SerializeField] float m_FarClipPlane = 100f;
		[SerializeField] Material m_Material;

		public int ignoreLayers { get { return m_IgnoreLayers; } set { m_IgnoreLayers = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float aspectRatio { get { return m_AspectRatio; } set { m_AspectRatio = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public Material material { get { return m_Material; } set { m_Material = value; } }
	}
}
