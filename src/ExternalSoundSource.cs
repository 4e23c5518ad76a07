/*
 * Registers this object's audio with SoundManager on start and deregisters it on destroy.
 */
using UnityEngine;

public class ExternalSoundSource : MonoBehaviour{
	
	void Start () {
		SoundManager.instance.RegisterExternalSource( audio );
	}
	
	virtual public void OnDestroy(){
		if( SoundManager.hasInstance )
			SoundManager.instance.DeregisterExternalSource( audio );
	}
}
