/*
 * Draws a trail on a LineRenderer added at runtime by sampling a position each time it has moved
 * far enough. While emitting, vertices older than _fadeTime are dropped from the oldest end. Once
 * emitting stops, the remaining line keeps extending while its alpha fades over _fadeTime, and
 * then the renderer is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

public class ExtendedTrailRenderer : MonoBehaviour 
{
	[SerializeField]
	float _fadeTime = 1.0f;

	[SerializeField]
	float _minVertexDistance = 0.1f;

	[SerializeField]
	Material _material;

	[SerializeField]
	float _startWidth, _endWidth;

	[SerializeField]
	Color _startColor, _endColor;

	[SerializeField]
	Transform _samplePosition;

	bool _emitting;
	
	List<Vector3> _vertices;
	List<float> _creationTimes;

	GameTimer _fadeTimer;
	LineRenderer _lineRenderer;

	Vector3 _lastPosition;

	public bool emitting
	{
		get 
		{
			return _emitting;
		}
		set 
		{
			// Only a real change of state does anything. Setting the same value again only
			// reassigns the field.
			if ( value && !_emitting )
			{
				StartEmitting();
			}
			else if ( !value && _emitting )
			{
				// Resetting the timer makes each fade-out start at full opacity.
				_fadeTimer.Reset();
			}

			_emitting = value;
		}
	}

	void Awake()
	{
		_lineRenderer = gameObject.AddComponent<LineRenderer>();
		_vertices = new List<Vector3>();
		_creationTimes = new List<float>();

		_lineRenderer.SetVertexCount( 0 );
		_lineRenderer.SetWidth( _startWidth, _endWidth );
		_lineRenderer.SetColors( _startColor, _endColor );
		_fadeTimer = new GameTimer( _fadeTime );
		_lineRenderer.enabled = false;
		_lineRenderer.material = _material;
	}

	void Start()
	{
		_lastPosition = GetSamplePosition();
		_fadeTimer.StartTimer();
	}

	void StartEmitting()
	{
		_lineRenderer.SetVertexCount( 0 );
		// Width and colors are swapped relative to Awake. Vertex 0 is the oldest, so the end
		// values sit on the old tail and the start values on the newest point.
		_lineRenderer.SetWidth( _endWidth, _startWidth );
		_lineRenderer.SetColors( _endColor, _startColor );

		_fadeTimer.Reset();
		_lineRenderer.enabled = true;

		_vertices.Clear();
		_creationTimes.Clear();
	}

	void UpdateVertices()
	{
		_lineRenderer.SetVertexCount(_vertices.Count);

		for( int i = 0; i < _vertices.Count; i++ )
			_lineRenderer.SetPosition( i, _vertices[ i ] );
	}
	
	Vector3 GetSamplePosition()
	{
		if ( _samplePosition != null )
		{
			return _samplePosition.position;
		}
		return transform.position;
	}

	void UpdateLinePositions()
	{
		var position = GetSamplePosition();
		// Squared distances avoid a square root. With 0.1 the threshold is 0.01, so a step of 0.05
		// adds nothing, but _lastPosition stays put and small steps accumulate until one crosses
		// it.
		if ( ( position - _lastPosition ).sqrMagnitude > _minVertexDistance * _minVertexDistance )
		{
			_vertices.Add(position);
			_creationTimes.Add(Time.timeSinceLevelLoad);
			UpdateVertices();
			_lastPosition = position;
		}
	}
	
	void Update()
	{
		if ( _emitting )
		{
			UpdateLinePositions();

			// At most one expired vertex is removed per frame, so the tail shrinks gradually even
			// if several expire together.
			if( _vertices.Count > 0 && _creationTimes[0] + _fadeTime < Time.timeSinceLevelLoad )
			{
				_vertices.RemoveAt( 0 );
				_creationTimes.RemoveAt( 0 );
				UpdateVertices( );
			}
		}
		else
		{
			_fadeTimer.Update(Time.deltaTime);

			if ( _fadeTimer.hasFinished )
				_lineRenderer.enabled = false;
			else
			{
				UpdateLinePositions();

				var start = _startColor;
				var end = _endColor;

				// t runs from 1 down to 0. With 1 s of fade and 0.25 s left, both alphas are
				// multiplied by 0.25.
				var t = _fadeTimer.GetTimeRemaining() / _fadeTimer.GetTimerLength();

				start.a *= t;
				end.a *= t;

				// Colors are passed end first, the same swapped order used in StartEmitting.
				_lineRenderer.SetColors( end, start );
			}
		}
	}
}
