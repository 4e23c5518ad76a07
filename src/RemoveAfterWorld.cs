using UnityEngine;

public class RemoveAfterWorld : MonoBehaviour
{
	[SerializeField]
	private int _maximumWorldNumber;
	
	// Update is called once per frame
	void Update ()
	{
		// Checked every frame, so the object goes as soon as the world index passes the limit.
		if (SessionController.instance.worldIndex > _maximumWorldNumber)
		{
			Destroy(gameObject);
		}
	}
}
