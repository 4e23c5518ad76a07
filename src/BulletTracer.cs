/*
 * Fires a one-shot hitscan tracer. In Start it raycasts once along forward, damages the player if
 * the player is hit, and draws a two-point line that fades over _drawDuration before the object
 * destroys itself.
 */
using UnityEngine;
using Framework;

public class BulletTracer : MonoBehaviour
{
	[SerializeField]
	LayerMask _layerMask;

	[SerializeField]
	float _drawDuration;

	[SerializeField]
	float _maxDistance = 30.0f;

	Vector3 _startPosition;
	Vector3 _endPosition;
	LineRenderer _lineRenderer;

	GameTimer _lifeTimer;

	public GameObject owner { set; get; }

	void Awake()
	{
		_lineRenderer = GetComponent<LineRenderer>();
		_lifeTimer = new GameTimer(_drawDuration);
	}

	void Start()
	{
		_startPosition = transform.position;
		// The hit is resolved only once. The line does not follow the object if it moves
		// afterwards.
		_endPosition = FindEndPosition();

		_lineRenderer.SetVertexCount( 2 );
		_lineRenderer.SetPosition( 0, _startPosition );
		_lineRenderer.SetPosition( 1, _endPosition );
		_lifeTimer.StartTimer();
	}

	void Update()
	{
		_lifeTimer.Update(GameTime.deltaTime);
		if( _lifeTimer.hasFinished  )
		{
			// Expired, self destruct
			Destroy( gameObject );
		}
		else
		{
			// Alpha falls from 1 to 0 over the timer. With a 0.5 s timer at 0.25 s, the far end
			// has alpha 0.5 and the start point has 0.25, because the first color passed is
			// squared.
			var srcColor = new Color( 1, 1, 1, 1.0f - _lifeTimer.GetTimePassed() / _lifeTimer.GetTimerLength() );
			var endColor = srcColor;
			endColor.a = Mathf.Clamp01( endColor.a * endColor.a );

			_lineRenderer.SetColors( endColor, srcColor );
		}
	}    

	Vector3 FindEndPosition()
	{
		RaycastHit hit;
		if( Physics.Raycast( transform.position, transform.forward, out hit, Mathf.Infinity, _layerMask )  ) 
		{
			if( hit.collider.tag == "Player" )
			{
				// ReduceHealth returning true sends HurtPlayer to the owner, and false sends
				// KilledPlayer. No owner means no message is sent.
				bool hurt = GameController.instance.player.ReduceHealth( inflictor:gameObject );

				if ( owner != null )
				{
					owner.SendMessage(hurt ? "HurtPlayer" : "KilledPlayer", SendMessageOptions.DontRequireReceiver );
				}
			}

			return hit.point;
		}

		// On a miss, the line ends _maxDistance along forward.
		return transform.position + transform.forward * _maxDistance;
	}
}
