/*
 * Scrolls a row of background tiles endlessly. Tiles under an optional group are added to the
 * serialized list, and the list is sorted left to right. Each frame, whenever the camera nears or
 * can see the right edge, the leftmost tile is moved to that edge. _rightPosition marks where the
 * next recycled tile goes and advances by the gap between the first two tiles.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelBackground : MonoBehaviour {
	[SerializeField] Transform _camera;
	
	[SerializeField] List<GameObject>	_tiles;
	[SerializeField] float _tileWidth;
	
	[SerializeField] GameObject _tileGroup;
	
	Vector3 _rightPosition;
	
	void Awake() {
		if( _tileGroup != null ) {
			for(int i=0; i<_tileGroup.transform.childCount; i++ ) {
				_tiles.Add( _tileGroup.transform.GetChild(i).gameObject );
			}
		}
		
		_tiles.Sort(
			delegate( GameObject x, GameObject y ) {
				return x.transform.position.x.CompareTo( y.transform.position.x );
			}
		);

		// _tiles must not be empty here, or the index throws. The right edge starts one tile width
		// past the rightmost tile.
		_rightPosition = _tiles[_tiles.Count-1].transform.position + Vector3.right * _tileWidth;
	}
	
	void Start() {
		if( _camera == null ) {
			_camera = Camera.mainCamera.transform;
		}
	}
	
	bool IsPointVisible( Vector3 position ) {
		var viewPosition = _camera.camera.WorldToViewportPoint( position );
		return( ( viewPosition.x >= 0 ) && ( viewPosition.x <= 1 ) );
	}
	
	void Update() {
		if( _camera == null && GameController.hasInstance ) {
			_camera = GameController.instance.gameCamera.cameraComponent.transform;
		}
		
		// Recycling needs at least three tiles. Example: tiles at x 0, 10 and 20 with width 10
		// give an edge of 30; once the camera passes 30 - 15 = 15, the tile at 0 moves to 30 and
		// the edge becomes 40.
		if( _tiles.Count > 2 ) {
			bool success = true;
			// Up to ten tiles can move in one frame, so a large camera jump is refilled at once;
			// the loop ends at the first pass that moves nothing.
			for(var numTries = 0; numTries < 10 && success; ++numTries) {
				success = false;

				if( (_rightPosition.x - (_tileWidth*1.5f)) < _camera.position.x || IsPointVisible( _rightPosition - Vector3.right * _tileWidth * 1.5f ) ) {
					var backgroundTile = _tiles[0];
					
					var tileDelta = _tiles[1].transform.position.x - _tiles[0].transform.position.x;
					_tiles.RemoveAt( 0 );
					
					backgroundTile.transform.position = _rightPosition;
					_tiles.Add( backgroundTile );
					
					_rightPosition.x += tileDelta;
					
					success = true;
				}
			}
		}
	}
}
