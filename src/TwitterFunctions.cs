/*
 * Runs one tweet flow at a time. Tweet stores the message and wraps the caller's callbacks so that
 * either outcome clears the busy flag. EnsureLogin then initialises the plugin once, logs in if
 * needed, and shows TwitterDialog so the user can confirm or edit the text. Login results arrive
 * through TwitterEvents callbacks assigned on each attempt, and a confirmed dialog posts the
 * edited text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class TwitterFunctions : MonoBehaviour
{
	#region properties

	[SerializeField]
	private string twitterConsumerKey;

	[SerializeField]
	private string twitterConsumerSecret;

	[SerializeField]
	TwitterEvents _eventListener;

	[SerializeField]
	TwitterDialog _twitterDialog;
	
	private bool _isTweeting = false;
	private bool initialised = false;
	
	private string _tweetMessage;

	private Action<bool> _tweetSubmitted;
	
	#endregion
	
	#region monobehaviour


	// Use this for initialization
	void Start () 
	{

	}
	
	#endregion
	
	#region private methods

	private void Initialise()
	{
		if(!initialised)
		{
			Debug.Log("initialising TwitterBinding");
			initialised = true;
			TwitterWrapper.init( twitterConsumerKey, twitterConsumerSecret);
		}
		
	}

	private void EnsureLogin (Action<string> fail)
	{
			// In the editor the login step is skipped and the dialog opens directly.
			if(Application.isEditor)
			{
					PostTweet(_tweetMessage, _tweetSubmitted);
					return;
			}
			
			Initialise();
			
			if(!TwitterWrapper.isLoggedIn())
			{
					DialogBox.instance.Show(DialogBox.Type.NoButtons, "Twitter", "Logging into twitter", null);
				
					// These assignments overwrite any callbacks left from an earlier attempt, so
					// only the latest attempt's handlers run.
					_eventListener.loginSuccess = () => 
				{
					DialogBox.instance.Hide();
					StartCoroutine(WaitAndPostTweet());
				};
			
					_eventListener.loginFail = (message) => 
				{
					DialogBox.instance.Hide();
					fail(message);
				};
				
					TwitterWrapper.showLoginDialog();
			}
			else
			{
					Debug.Log("logged in");
					PostTweet(_tweetMessage, _tweetSubmitted);
			}
	}
	
	#endregion
	
	#region public methods

	public void Tweet (string tweetMessage, Action<bool> submitted, Action<string> loginFailure)
	{
		// A second Tweet while one is in progress is dropped without calling either callback.
		if(_isTweeting) return;
		_isTweeting = true;
		_tweetMessage = tweetMessage;
		_tweetSubmitted = (bool success) => 
		{
		submitted(success);
		_isTweeting = false;
		};
		EnsureLogin((string message) => 
		{
		loginFailure(message);
		_isTweeting = false;
		});

	}

	private void WaitAndPostTweetDelegate()
	{
			Debug.Log("Logged in!");
			StartCoroutine("WaitAndPostTweet");
	}

	private IEnumerator WaitAndPostTweet()
	{
		yield return new WaitForSeconds(1.0f);
		
		PostTweet(_tweetMessage, _tweetSubmitted);
	}
	
	private void PostTweet (string tweetMessage, Action<bool> submitted)
	{
	_twitterDialog.Show(tweetMessage, (bool confirmed, string editedMessage) => 
	{
		if(confirmed)
		{
		TwitterWrapper.postUpdate(editedMessage);
		}
		// submitted runs on both confirm and cancel, so the busy flag clears either way.
		submitted(confirmed);
	});
	}
	
	private void SumbitDonateTweet ()
	{
			DonateController.instance.SendMessage("TweetDonation");
	}
	
	#endregion
} // end of class
