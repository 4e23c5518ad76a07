using UnityEngine;
using System;

public class TwitterDialog : MonoBehaviour 
{
	#region properties

	[SerializeField]
		UIPanel _mainPanel;

		[SerializeField]
		UIPanel _dialogPanel;

		[SerializeField]
		UITextField _messageText;
	
	// this delegate is fired when dialog box is closed
	// true: commit tweet
	// false: user aborted
	Action<bool, string> _responseDelegate;
	
	#endregion
	
	#region public methods

	/// <summary>
	/// The delegate is set last. A pending one from an earlier Show is overwritten without being
	/// called.
	/// </summary>
	public void Show (string message, Action<bool, string> response)
	{
				_messageText.Text = message;
				_mainPanel.BringIn();
				_dialogPanel.BringIn();
				_responseDelegate = response;
	}
	
	#endregion
	
	#region private methods
	
	private void Hide ()
	{
	_mainPanel.Dismiss();
	_dialogPanel.Dismiss();
	}

	/// <summary>
	/// Fires the delegate once with false and an empty string, then clears it.
	/// </summary>
	private void CancelPressed ()
	{
	// dismiss the UI
	Hide();
	
	// call the delegate
	if(_responseDelegate != null)
	{
	_responseDelegate(false, string.Empty);
	_responseDelegate = null;
	}
	}

		/// <summary>
		/// Sends the possibly edited text, not the original message.
		/// </summary>
		private void TweetPressed ()
			{
				// dismiss the UI
				Hide();
				
				// call the delegate
				if(_responseDelegate != null)
				{
						_responseDelegate(true, _messageText.Text);
						_responseDelegate = null;
				}
			}	
	
	#endregion
} // end of class
