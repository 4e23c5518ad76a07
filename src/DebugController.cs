using UnityEngine;

// Logs the target frame rate when the game starts
public class DebugController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DebugUtils.Log(Application.targetFrameRate);
	}
	
	void Update () {
	
	}
}
