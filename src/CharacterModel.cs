/*
 * Exposes one character display's model and related objects so other components can position and
 * toggle them.
 */
using UnityEngine;

public class CharacterModel : MonoBehaviour
{
    [SerializeField]
	private GameObject _model;
	public GameObject model
	{
		get
		{
			return _model;
		}
	}
	public GameObject modelMover;
	public GameObject bearTrap;
	public PackedSprite questionMark;
	public Sprite shadow;
	
	private void Update ()
	{
	}
}
