using UnityEngine;

public class MenuController : MonoBehaviour {

	[SerializeField]
	GameObject darkBackground;

	// Use this for initialization
	void Start () {
		DeactivateDarkBackground ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Start hides this overlay, so a scene opens without it.
	/// </summary>
	public void ActivateDarkBackground ()
	{
		DebugUtils.Log("Activating dark background");
		darkBackground.SetActiveRecursively(true);
	}

	public void DeactivateDarkBackground ()
	{
		DebugUtils.Log("Deactivating dark background");
		darkBackground.SetActiveRecursively(false);
	}

}
