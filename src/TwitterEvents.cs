/*
 * Forwards the Android Twitter plugin's login success and failure events to assignable callbacks.
 * It subscribes while enabled and unsubscribes on disable, so the static events hold no handler
 * from a disabled component.
 */
using UnityEngine;
using System;

// setup some simple event forwarding
public class TwitterEvents : MonoBehaviour
{
		#region properties

		public Action loginSuccess;
		public Action<string> loginFail;
		public Action<bool> composeResult;
		
		#endregion
	
		#region monobehaviour functions

		void OnEnable()
		{
				TwitterAndroidManager.loginDidSucceedEvent += loginSucceeded;
				TwitterAndroidManager.loginDidFailEvent += loginFailed;
		}
		
		void OnDisable()
		{
				TwitterAndroidManager.loginDidSucceedEvent -= loginSucceeded;
				TwitterAndroidManager.loginDidFailEvent -= loginFailed;
		}
		
		#endregion
	
		#region private methods

		void loginSucceeded( string user )
		{
		Debug.Log("Successfully logged in to Twitter");
		// Each callback is optional, and an unset one is skipped.
		if(loginSuccess != null)
			loginSuccess();
		}
		
		void loginFailed( string error )
		{
			Debug.Log("Twitter login failed: " + error);
			if(loginFail != null)
			loginFail(error);
		}
		
		#endregion
}
