/*
 * When enabled in a non-debug build, destroys or deactivates its game object, as configured.
 */
using UnityEngine;

public class DebugOnly : MonoBehaviour {
	[SerializeField] bool _destroyIfNotDebug = true;
	
	void OnEnable () {
		if(!Debug.isDebugBuild) {
			if(_destroyIfNotDebug) {
				Destroy(gameObject);
			}
			else {
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
