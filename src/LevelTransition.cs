/*
 * Streams levels in additively and bridges them with three repeating transition pieces that
 * leapfrog ahead of the camera. Update runs a state machine: Transitioning recycles pieces and
 * parks the current level after them, Entering waits for the player to cross into the level and
 * then moves the pieces past its end, and Playing swaps in a cached next level once the player
 * passes the end. LoadLevel replaces the current level and CacheLevel loads the following one
 * beyond it; both coroutines wait on _loadRunning so one load runs at a time, and _scenesLoading
 * counts waiting and running loads for isLoading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelTransition : SingletonBehaviour<LevelTransition>
{
	private float _levelLength { get { return SessionController.instance.currentLevel.levelLength; } }

	// Level loading
	[SerializeField] private string _levelTransitionName = string.Empty;
	[SerializeField] private GameObject _currentLevel; // Grab from scene first
	[SerializeField] private string _levelPieceName = "Level piece";
	[SerializeField] private string _levelGameObjectName = "Level";
	[SerializeField] private Camera _assetPreloadCamera;
	private GameObject _nextLevel;
	private GameObject _oldLevel;
	[SerializeField] private float _pieceLength = 40f;
	[SerializeField] private float _startingOffset = 600f;
	[SerializeField] private bool _debugSkipTransition;

	private GameObject _levelPiecePrefab;
	private List<GameObject> _repeatingPieces;
	private int _scenesLoading = 0;
	private bool _loadRunning;

	public GameObject levelObject { get { return _currentLevel; } }
	public State state { get; private set; }
	public bool isLoading { get { return _scenesLoading > 0; } }
	public bool levelReady { get { return _currentLevel != null && _levelPiecePrefab != null; } }

	private void Start()
	{
		if (_currentLevel == null)
		{
			_currentLevel = GameObject.Find(_levelGameObjectName);
		}
		// Renaming frees the name, so the GameObject.Find calls after each additive load return
		// the newly loaded root.
		_currentLevel.name = "Current Level";
		
		// The transition is skipped only in a debug build with the flag set, leaving state at
		// Loading and no pieces.
		if (!Debug.isDebugBuild || !_debugSkipTransition)
		{
			StartCoroutine(LoadLevelPiece());
		}
		DebugUtils.Log("Loading priority is " + Application.backgroundLoadingPriority);
	}

	/// <summary>
	/// Only a Transitioning state advances; calls in other states are ignored.
	/// </summary>
	public void TransitionToLevel()
	{
		if (state == State.Transitioning)
		{
			state = State.Entering;
		}
	}
	
	private IEnumerator LoadLevelRoutine(string levelName)
	{
		float startTime = Time.realtimeSinceStartup;
		_scenesLoading++;
		// Serialises loads. Each routine counts itself first, then waits until no other load runs,
		// so two additive loads never race on GameObject.Find.
		while (_loadRunning)
		{
			yield return null;
		}
		_loadRunning = true;
		// Starting from another state puts pieces and player back at the start, which needs
		// LoadLevelPiece to have filled _repeatingPieces.
		if (state != State.Transitioning)
		{
			ResetLevelPieces();
			state = State.Transitioning;
		}
		
		// Destroy the old level
		if (_oldLevel != null)
		{
			Destroy(_oldLevel);
			_oldLevel = null;
		}
		Destroy(_currentLevel);
		_currentLevel = null;
		
		yield return null;
		while (GameUIController.instance.isTransitioning || StoryPanel.instance.isTransitioning)
		{
			yield return null;
		}
		
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		
		// Load in the new level
		AsyncOperation loadOperation = Application.LoadLevelAdditiveAsync(levelName);
		yield return loadOperation;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// Move the level to the far right
		Vector3 rightPosition = _repeatingPieces[_repeatingPieces.Count - 1].transform.position + Vector3.right * _pieceLength;
		_currentLevel = GameObject.Find(_levelGameObjectName);
		_currentLevel.name = "Current Level";
		_currentLevel.transform.position = rightPosition;
		
		// The lock is held until the preload frame is done.
		yield return StartCoroutine(PreloadLevelResources(rightPosition));
		
		_loadRunning = false;
		_scenesLoading--;
		DebugUtils.Log("LevelTransition: Took " + (Time.realtimeSinceStartup - startTime) + " seconds to load level");
	}

	public void LoadLevel(string levelName)
	{
		StartCoroutine(LoadLevelRoutine(levelName));
	}

	private IEnumerator CacheLevelRoutine(string levelName)
	{
		float startTime = Time.realtimeSinceStartup;
		_scenesLoading++;
		
		// Wait for other scene loads
		while (_loadRunning)
		{
			yield return null;
		}
		_loadRunning = true;
		
		// Destroy the old level
		if (_nextLevel != null)
		{
			Destroy(_nextLevel);
			_nextLevel = null;
		}
		
		yield return null;
		// Wait for other transitions to finish
		while (GameUIController.instance.isTransitioning || StoryPanel.instance.isTransitioning)
		{
			yield return null;
		}
		
		Application.backgroundLoadingPriority = ThreadPriority.Low;

		// Load in the new level
		AsyncOperation loadOperation = Application.LoadLevelAdditiveAsync(levelName);
		yield return loadOperation;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// e.g. current level at 680 with length 200 puts the next level at 880.
		Vector3 rightPosition = _currentLevel.transform.position + Vector3.right * _levelLength;
		_nextLevel = GameObject.Find(_levelGameObjectName);
		_nextLevel.name = "Next Level";
		_nextLevel.transform.position = rightPosition;

		yield return StartCoroutine(PreloadLevelResources(rightPosition));
		
		_loadRunning = false;
		_scenesLoading--;
		DebugUtils.Log("LevelTransition: Took " + (Time.realtimeSinceStartup - startTime) + " seconds to cache level");
	}

	public void CacheLevel(string levelName)
	{
		StartCoroutine(CacheLevelRoutine(levelName));
	}

	public void DebugSkipLevel()
	{
		if (state != State.Entering && state != State.Playing)
		{
			return;
		}
		Vector3 playerPosition = GameController.instance.player.transform.position;
		// Puts the player three quarters of a piece before the level's end and 4 units up, e.g.
		// 680 + 200 - 30 = 850.
		playerPosition.x = _currentLevel.transform.position.x + _levelLength - _pieceLength * 0.75f;
		playerPosition.y += 4f;
		GameController.instance.player.transform.position = playerPosition;
		Vector3 cameraPosition = GameController.instance.gameCamera.transform.position;
		cameraPosition.x = playerPosition.x;
		GameController.instance.gameCamera.transform.position = cameraPosition;
	}

	private void Update()
	{
		// Get in line with the camera
		Vector3 position = GameController.instance.player.transform.position;
		// Only x is tested below, and it comes from the camera.
		position.x = GameController.instance.gameCamera.transform.position.x;

		switch (state)
		{
			case State.Transitioning:
				if (_repeatingPieces != null)
				{
					// Check if the camera has run off the end
					Vector3 rightPosition = _repeatingPieces[_repeatingPieces.Count - 1].transform.position + Vector3.right * _pieceLength;
					// Recycles when the camera is within one and a half pieces of the far end,
					// e.g. end 680 gives threshold 620; the left-most piece moves to 680 and the
					// level to 720.
					if (position.x >= rightPosition.x - _pieceLength * 1.5f)
					{
						// Move the left-most piece to the far right
						GameObject piece = _repeatingPieces[0];
						_repeatingPieces.RemoveAt(0);
						
						piece.transform.position = rightPosition;
						_repeatingPieces.Add(piece);
						
						if (_currentLevel != null)
						{
							_currentLevel.transform.position = piece.transform.position + Vector3.right * _pieceLength;
							// Boss levels are entered automatically; others wait for
							// TransitionToLevel.
							if (GameController.instance.stateMachine.state == GameController.State.Running && 
								SessionController.instance.currentLevel.isBoss)
							{
								state = State.Entering;
							}
							if (_nextLevel != null)
							{
								// Keeps the cached level past the current level and a full run of
								// pieces, e.g. 720 + 200 + 3 × 40 = 1040.
								_nextLevel.transform.position = _currentLevel.transform.position + Vector3.right * (_levelLength + _pieceLength * _repeatingPieces.Count);
							}
						}
					}
				}
				break;
			case State.Entering:
				if (_repeatingPieces != null)
				{
					//Check if the player has entered the level
					if (position.x > _currentLevel.transform.position.x + _pieceLength)
					{
						// Reset the level piece positions
						float offset  = _currentLevel.transform.position.x + _levelLength;
						foreach(GameObject piece in _repeatingPieces)
						{
							piece.transform.position = Vector3.right * offset;
							offset += _pieceLength;
						}
						state = State.Playing;
					}
				}
				break;
			case State.Playing:
				if (_repeatingPieces != null)
				{
					// Check if the player is half a piece past the end of the level
					if (position.x > _currentLevel.transform.position.x + _levelLength + _pieceLength / 2f)
					{
						// Swap in the new level
						if (_nextLevel != null)
						{
							_oldLevel = _currentLevel;
							_currentLevel = _nextLevel;
							_nextLevel = null;
							GameController.instance.OnTransitionedToCachedLevel();
						}
						state = State.Transitioning;
					}
				}
				break;
		}
	}

	private void ResetLevelPieces()
	{
		for (int i = 0; i < _repeatingPieces.Count; i++)
		{
			// Piece i sits at the start offset plus (i - 1) pieces, e.g. 560, 600, 640 for 600 and
			// 40, so the player at 600 is on the middle one.
			_repeatingPieces[i].transform.position = new Vector3(_startingOffset + (i - 1)* _pieceLength, 0f, 0f);
		}
		// Keeps the body's y and z and only resets x.
		Vector3 playerPosition = GameController.instance.player.rigidbody.position;
		playerPosition.x = _startingOffset;
		GameController.instance.player.transform.position = playerPosition;
		GameController.instance.gameCamera.SnapToTarget();
	}

	private IEnumerator PreloadLevelResources(Vector3 position)
	{
		// The preload camera renders the given spot for one frame, then is switched off.
		_assetPreloadCamera.transform.position = position;
		_assetPreloadCamera.enabled = true;
		yield return null;
		_assetPreloadCamera.enabled = false;
	}

	private IEnumerator LoadLevelPiece()
	{
		_scenesLoading++;
		// Takes the lock without waiting, so LoadLevel or CacheLevel calls made meanwhile queue
		// behind it.
		_loadRunning = true;

		state = State.Loading;
		
		Application.LoadLevelAdditive(_levelTransitionName);
		
		// Objects from the additive load are looked up only after this yield.
		yield return null;
		_levelPiecePrefab = GameObject.Find(_levelPieceName);
		if (_levelPiecePrefab != null)
		{
			_repeatingPieces = new List<GameObject>();
			
			_levelPiecePrefab.transform.position = new Vector3(_startingOffset - _pieceLength, 0f, 0f);
			_repeatingPieces.Add(_levelPiecePrefab);
			
			// Fill out the rest of the level piece
			while (_repeatingPieces.Count < 3)
			{
				GameObject nextPiece = Instantiate(_levelPiecePrefab) as GameObject;
				nextPiece.transform.position = new Vector3(_startingOffset + (_repeatingPieces.Count - 1) * _pieceLength, 0f, 0f);
				_repeatingPieces.Add(nextPiece);
			}
			
			// The level starts right after the third piece, e.g. 640 + 40 = 680.
			_currentLevel.transform.position = new Vector3(_startingOffset + (_repeatingPieces.Count - 1) * _pieceLength, 0f, 0f);

			// Make sure the player is at the start point in the center of line 1
			Vector3 playerPosition = GameController.instance.player.rigidbody.position;
			playerPosition.x = _startingOffset;
			GameController.instance.player.transform.position = playerPosition;
			GameController.instance.gameCamera.SnapToTarget();
		}
		else
		{
			DebugUtils.LogError("Could not find transition piece");
		}
		
		yield return StartCoroutine(PreloadLevelResources(_currentLevel.transform.position));
		
		state = State.Transitioning;
		_loadRunning = false;
		_scenesLoading--;
	}

	public enum State
	{
		Loading,
		Transitioning,
		Entering,
		Playing,
	}
}
