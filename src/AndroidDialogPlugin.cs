using System;
using UnityEngine;

public class AndroidDialogPlugin : AutoSingletonBehaviour<AndroidDialogPlugin>
{
	Action<bool> _responseDelegate;

	public override void Awake( )
	{
		base.Awake( );

		// Only the surviving singleton instance is kept alive across scene loads.
		if ( this == instance )
		{
			/// Need to be child of root object that persists, not just self, or java will be unable to find Unity's JNI routines
			DontDestroyOnLoad( gameObject );
			// Assumes a parent exists; a root-level object would make transform.parent null here.
			DontDestroyOnLoad( transform.parent.gameObject );
		}
	}

	public void ShowDialog( string message, string positiveResponse, string negativeResponse, Action<bool> response )
	{
		_responseDelegate = response;

		using ( var jc = new AndroidJavaClass( "com.telneno.DialogPlugin.Dialog" ) )
		{
			jc.CallStatic( "ShowTwoOptionDialog", message, positiveResponse, negativeResponse );
		}
	}

	/// <summary>
	/// Called by name from the Java side; only the exact string "option1" counts as a positive
	/// answer.
	/// </summary>
	void Response( string responseType )
	{
		if ( _responseDelegate != null )
			_responseDelegate( responseType == "option1" );

		DebugUtils.Log( "Response from java: " + responseType );
	}
}
