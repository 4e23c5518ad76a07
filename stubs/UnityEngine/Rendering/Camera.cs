// Stand-in for Unity's Camera: projection settings and the plain point conversions (world/screen/viewport); nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TransparencySortMode { Orthographic }

	public class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] float m_FarClipPlane = 1000f;
		[SerializeField] float m_Depth;
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] TransparencySortMode m_TransparencySortMode;
		[SerializeField] float[] m_LayerCullDistances = new float[32];
		[SerializeField] bool m_LayerCullSpherical;
		[SerializeField] bool m_UseOcclusionCulling = true;
		[NonSerialized] float m_Aspect = -1f;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public TransparencySortMode transparencySortMode { get { return m_TransparencySortMode; } set { m_TransparencySortMode = value; } }
		public float[] layerCullDistances { get { return (float[])m_LayerCullDistances.Clone(); } set { m_LayerCullDistances = (float[])value.Clone(); } }
		public bool layerCullSpherical { get { return m_LayerCullSpherical; } set { m_LayerCullSpherical = value; } }
		public bool useOcclusionCulling { get { return m_UseOcclusionCulling; } set { m_UseOcclusionCulling = value; } }
		// Unity 3 names still used by the game.
		public float fov { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float near { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float far { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }

		public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
		public float aspect
		{
			get { if (m_Aspect > 0f) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
			set { m_Aspect = value; }
		}

		// The enabled camera tagged "MainCamera" (first found).
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled) list.Add(c);
				}
				list.Sort((a, b) => a.m_Depth.CompareTo(b.m_Depth));
				return list.ToArray();
			}
		}

		/// <summary>
		/// Does nothing, since nothing is rendered; Unity would draw this camera with the
		/// replacement shader.
		/// </summary>
		public void SetReplacementShader(Shader shader, string replacementTag) { }

		// Camera space: the camera's transform without scale, looking along +z.
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

		float HalfHeightAt(float z) { return m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 c = ToCamera(world);
			float h = HalfHeightAt(c.z);
			if (h == 0f) h = 1E-06f;
			return new Vector3((c.x / (h * aspect) + 1f) * 0.5f, (c.y / h + 1f) * 0.5f, c.z);
		}
	}
}
