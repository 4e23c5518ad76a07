// Stand-in for Unity's Camera: projection settings and the plain point conversions (world/screen/viewport); nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4, Color = 2 }
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] float m_FarClipPlane = 1000f;
		[SerializeField] float m_Depth;
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		[SerializeField] TransparencySortMode m_TransparencySortMode;
		[SerializeField] RenderTexture m_TargetTexture;
		[SerializeField] float[] m_LayerCullDistances = new float[32];
		[SerializeField] bool m_LayerCullSpherical;
		[SerializeField] bool m_UseOcclusionCulling = true;
		[NonSerialized] float m_Aspect = -1f;
		[NonSerialized] Shader m_ReplacementShader;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public TransparencySortMode transparencySortMode { get { return m_TransparencySortMode; } set { m_TransparencySortMode = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public float[] layerCullDistances { get { return (float[])m_LayerCullDistances.Clone(); } set { m_LayerCullDistances = (float[])value.Clone(); } }
		public bool layerCullSpherical { get { return m_LayerCullSpherical; } set { m_LayerCullSpherical = value; } }
		public bool useOcclusionCulling { get { return m_UseOcclusionCulling; } set { m_UseOcclusionCulling = value; } }
		// Unity 3 names still used by the game.
		public float fov { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float near { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float far { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public bool isOrthoGraphic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public Shader replacementShader { get { return m_ReplacementShader; } }

		public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect
		{
			get { if (m_Aspect > 0f) return m_Aspect; Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }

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
		public static Camera current { get { return main; } }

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
		public static int allCamerasCount { get { return allCameras.Length; } }

		public void SetReplacementShader(Shader shader, string replacementTag) { m_ReplacementShader = shader; }
		public void ResetReplacementShader() { m_ReplacementShader = null; }
		public void Render() { }

		// Camera space: the camera's transform without scale, looking along +z.
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

		float HalfHeightAt(float z) { return m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z; }

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			Vector3 c = ToCamera(world);
			float h = HalfHeightAt(c.z);
			if (h == 0f) h = 1E-06f;
			return new Vector3((c.x / (h * aspect) + 1f) * 0.5f, (c.y / h + 1f) * 0.5f, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeightAt(v.z);
			return FromCamera(new Vector3((v.x * 2f - 1f) * h * aspect, (v.y * 2f - 1f) * h, v.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (m_Orthographic)
			{
				Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, m_NearClipPlane));
				return new Ray(o, transform.rotation * Vector3.forward);
			}
			Vector3 p = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
			return new Ray(transform.position, p - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}
}
