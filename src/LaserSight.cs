/*
 * Each frame, draws a two-point line from a root point along this object's forward to the first
 * hit in the layer mask, or to the maximum distance. Enabling or disabling the component shows or
 * hides the line.
 */
using UnityEngine;

public class LaserSight : MonoBehaviour
{
	[SerializeField]
	LayerMask _layerMask;

	[SerializeField]
	float _maxDistance = 30.0f;

	public Transform rootPosition;
	public Color color = Color.white;

	Vector3 _startPosition;
	Vector3 _endPosition;
	LineRenderer _lineRenderer;

	void Awake()
	{
		// Needs a LineRenderer on this same object, because OnEnable and Update use it directly.
		_lineRenderer = GetComponent<LineRenderer>();
	}

	void Start()
	{
	}

	/// <summary>
	/// rootPosition is optional. Without it, the line starts at this object.
	/// </summary>
	Vector3 GetRootPosition()
	{
		if ( rootPosition != null )
			return rootPosition.position;
		return transform.position;
	}

	void UpdateLineRenderer()
	{
		_startPosition = GetRootPosition();

		_endPosition = FindEndPosition ();

		_lineRenderer.SetVertexCount(2);
		_lineRenderer.SetPosition(0, _startPosition);
		_lineRenderer.SetPosition(1, _endPosition);

		_lineRenderer.SetColors(color, color);
	}

	void OnEnable()
	{
		_lineRenderer.enabled = true;
	}

	void OnDisable()
	{
		_lineRenderer.enabled = false;
	}

	void Update()
	{
		UpdateLineRenderer();
	}

	Vector3 FindEndPosition()
	{
		RaycastHit hit;
		// The ray starts at the root but always uses this object's forward direction.
		if( Physics.Raycast( GetRootPosition(), transform.forward, out hit, Mathf.Infinity, _layerMask ) )
		{
			return hit.point;
		}

		return GetRootPosition() + transform.forward * _maxDistance;
	}
}
