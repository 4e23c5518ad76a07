/*
 * A collectible that adds its reward to the level's maximum score in Start, and to coins collected
 * when the player touches it while the game is running. Collecting plays an optional sound and
 * collection animation, then deactivates the object.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Rhino/Game/Pickup")]
public class Pickup : MonoBehaviour {
	public int scoreReward {
		get {
			return this._scoreReward;
		}
	}
	
	[SerializeField]
	private Vector3 _rotation;
	[SerializeField]
	private GameObject _modelToRotate;
	[SerializeField]
	private AnimationClip _collectionAnimation;
	[SerializeField]
	private string _onCollectAudioEvent = string.Empty;
	[SerializeField]
	private int _scoreReward = 1;
	
	private bool _collected = false;
	
	void OnTriggerEnter( Collider other ) {
		if( !this._collected && other.gameObject.tag == "Player" && GameController.instance.stateMachine.state == GameController.State.Running ) {
			Collect();
		}
	}
	
	public void Collect() {
		if( !this._collected ) {
			StartCoroutine( CollectRoutine() );
		}
	}
	
	// Use this for initialization
	void Start () {
		if( _modelToRotate != null ) {
			// A random multiple of the rotation gives each pickup a different starting angle.
			_modelToRotate.transform.Rotate(_rotation*Random.Range(0.0f, 100.0f));
		}

		ScoreController.instance.maximumScore += this._scoreReward;
	}
	
	IEnumerator CollectRoutine() {
		DebugUtils.Log( "Collected pickup" );
		// This is set before any yield, so a second trigger or Collect call during the animation
		// adds no more coins.
		_collected = true;
		
		ScoreController.instance.coinsCollected += _scoreReward;
		GameController.instance.player.SendMessage( "OnCoinCollected" );
		
		if (this._onCollectAudioEvent != string.Empty)
		{
			SoundController.FireEvent(this._onCollectAudioEvent);
		}
		
		// The clip plays only if the object has an animation with a clip and a collection clip is
		// assigned; otherwise the object hides at once.
		if( animation != null && animation.clip != null && _collectionAnimation != null ) {
			animation.Play( _collectionAnimation.name );
			yield return StartCoroutine( CoroutineUtils.WhileAnimating( animation ) );
		}
		
		gameObject.SetActiveRecursively( false );
	}
	
	// Update is called once per frame
	void Update () {
		// The model spins only while it is visible.
		if( _modelToRotate != null && _modelToRotate.renderer.isVisible ) {
			_modelToRotate.transform.Rotate(_rotation*Time.deltaTime);
		}
	}
}
