using UnityEngine;

public class ZeroPositionOnStart : MonoBehaviour 
{
		// Use this for initialization
		void Start () 
		{
				// Snaps the object to the world origin once, overriding its position in the scene.
				transform.position = Vector3.zero;
		}
		
		// Update is called once per frame
		void Update () 
		{
	
		}
}
