/*
 * Passes trigger enter and exit events on to optional delegate listeners and keeps a list of the
 * colliders currently inside.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerTracker : MonoBehaviour {
	public delegate void TriggerEvent(Collider c);
	
	public TriggerEvent onTriggerEnter;
	public TriggerEvent onTriggerExit;

	public List<Collider> touchingColliders;
	
	void Awake() {
		touchingColliders = new List<Collider>();
	}
	
	void OnTriggerEnter( Collider other ) {
		if(onTriggerEnter != null) {
			onTriggerEnter(other);
		}
		
		// Listeners run before the list is updated, so during onTriggerEnter the entering collider
		// is not yet in touchingColliders. Remove takes out a single entry per exit.
		touchingColliders.Add( other );
	}
	
	void OnTriggerExit( Collider other ) {
		if(onTriggerExit != null) {
			onTriggerExit(other);
		}
		
		touchingColliders.Remove( other );
	}
}
