/*
 * Routes a button press to the scroller to show one fixed skin, and disables and hides the button
 * while that skin is locked.
 */
using UnityEngine;
using System.Collections;

public class HallOfShameButton : MonoBehaviour
{
	[SerializeField] private CharacterSkin _poacher;
	[SerializeField] private CharacterScroller _scroller;
	
	// Use this for initialization
	private IEnumerator Start ()
	{
		// Waits a frame so the unlocked set filled in CharacterModelGroup.Start exists before
		// IsUnlocked reads it.
		yield return null;
		
		UIButton button = GetComponent<UIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "ButtonPressed";
		
		if (!_scroller.IsUnlocked(_poacher))
		{
			// Locked behavious
			button.controlIsEnabled = false;
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).renderer.enabled = false;
			}
		}
	}
	
	private void ButtonPressed()
	{
		_scroller.SelectModel(_poacher);
	}
}
