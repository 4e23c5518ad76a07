/*
 * Singleton dialog that stores the caller's callback, sets the title and message, and slides in
 * two panels with the OK button shown or hidden by the requested type. OKPressed hides the panels
 * and fires the callback once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DialogBox : SingletonBehaviour<DialogBox> 
{
	public enum Type
	{
		NoButtons,
		OkButton
	}
	
	#region properties

	[SerializeField]
	UIPanel _mainPanel;

	[SerializeField]
	UIPanel _dialogPanel;

	[SerializeField]
	SpriteText _title;

	[SerializeField]
	SpriteText _message;
	
	[SerializeField]
	GameObject _okButton;
	
	// this delegate is fired when Ok is pressed
	Action _responseDelegate;
	
	#endregion
	
	#region public methods

	/// <summary>
	/// A newer Show replaces any callback still pending from an earlier one.
	/// </summary>
	public void Show (Type type, string title, string message, Action responseDelegate = null)
	{
	_responseDelegate = responseDelegate;
	_title.Text = title;
	_message.Text = message;
	StartCoroutine(ShowRoutine(type, title, message));
	}

	public void Hide ()
	{
	_mainPanel.Dismiss();
	_dialogPanel.Dismiss();
	}
	
	#endregion
	
	#region private methods
	
	IEnumerator ShowRoutine (Type type, string title, string message)
	{
	_mainPanel.BringIn();
	_dialogPanel.BringIn();
	
	switch(type)
	{
	        case Type.NoButtons:
			{
				_okButton.SetActiveRecursively(false);			
			}
			break;
	        case Type.OkButton:
			{
				_okButton.SetActiveRecursively(true);			

			}
			break;
	        default:
			{

			}
			break;
	    }	    

	yield break;
	}

	private void OKPressed ()
	{
	// dismiss the UI
	Hide();
	
	// call the delegate
	if(_responseDelegate != null)
	{
	_responseDelegate();
	// Cleared after the call, so a second press cannot run the callback again.
	_responseDelegate = null;
	}
	}
	
	#endregion
} // end of class
