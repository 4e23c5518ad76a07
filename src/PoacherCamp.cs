/*
 * Picks the barrel or crate prop set from the current level and hides the other set. It also
 * applies the level's decal material when one loads. On the OnCampSmash message it plays the
 * chosen set's animation once and, after _effectTime seconds, spawns the matching effect at the
 * effect root.
 */
using UnityEngine;
using System.Collections;

public class PoacherCamp : MonoBehaviour {

	[SerializeField]
	private GameObject _barrelCollection;
	[SerializeField]
	private GameObject _crateCollection;

	[SerializeField]
	private Material _replacementCrateMaterial;

	[SerializeField]
	private Transform _effectCreationRoot;
	[SerializeField]
	private GameObject _crateEffectPrefab;
	[SerializeField]
	private GameObject _barrelEffectPrefab;
	[SerializeField]
	private float _effectTime;

	private bool _smashed;

	private GameObject _targetCollection;
	private bool _useBarrels = true;
	// Use this for initialization
	void Start () {
		_smashed = false;

		// Check if we're using barrels
		LevelSettings.Level level = SessionController.instance.currentLevel;

		_useBarrels = true;
		Material decalMaterial = null;
		// With no current level the camp uses barrels and no decal.
		if( level != null ) {

			_useBarrels = level.useBanditCampBarrels;

			decalMaterial = Resources.Load( level.banditCampDecalMaterialPath ) as Material;
		}

		if( _useBarrels ) {
			_targetCollection = _barrelCollection;
			_crateCollection.SetActiveRecursively( false );
		}
		else {
			_targetCollection = _crateCollection;
			_barrelCollection.SetActiveRecursively( false );
		}

		if( decalMaterial != null ) {
			Renderer[] childrenRenderers = _targetCollection.GetComponentsInChildren<Renderer>();
			foreach( Renderer renderer in childrenRenderers ) {
				Material[] materials = renderer.sharedMaterials;
				for( int n = 0; n < materials.Length; ++n ) {
					// With barrels every material slot is replaced; with crates only slots using
					// _replacementCrateMaterial are replaced.
					if( materials[n] == _replacementCrateMaterial || _useBarrels ) {
						materials[n] = decalMaterial;
					}
				}
				// The array read from sharedMaterials is a copy, so the edits take effect only
				// when it is assigned back.
				renderer.sharedMaterials = materials;
			}
		}
	}

	IEnumerator CreateEffect() {
		yield return new WaitForSeconds( _effectTime );
		if( !_useBarrels ) {
			Instantiate( _crateEffectPrefab, _effectCreationRoot.position, _crateEffectPrefab.transform.rotation );
		}
		else {
			Instantiate( _barrelEffectPrefab, _effectCreationRoot.position, _barrelEffectPrefab.transform.rotation );
		}
	}

	void OnCampSmash() {
		// Later smash messages are ignored, so the animation and effect happen once.
		if( !_smashed ) {
			_targetCollection.animation.Play();
			_smashed = true;

			StartCoroutine( CreateEffect() );
		}
	}
}
