using System;

using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;
using System.Collections;

/// <summary>
/// Single entry point to the Social API. One instance lives across scene loads and signs in on
/// Awake.
/// </summary>
public class SocialNetworkManager : SingletonBehaviour<SocialNetworkManager> {

	#region members
	public bool useGameCenter = true;
	public bool showDefaultAchievementCompletionBanner = true;
	
	public Action onAuthenticationFail;
	public Action onBeginAuthenticate;
	public Action onEndAuthenticate;
	#endregion

	#region unity methods
	override public void Awake(){
		base.Awake();
		
		//check this script is still the instance, if not, self-destruct:
		if ( SocialNetworkManager.instance.gameObject != gameObject )
			return; //go no further!
		
		DontDestroyOnLoad( gameObject ); //keep this over level changes
		
		if ( useGameCenter ) {
			//set the active social network to be that of iOS GameCenter:
			Social.Active = new GameCenterPlatform();

            //We can use the native alert prompt to let the user know that they have
            //unlocked a new achievement
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(showDefaultAchievementCompletionBanner);
        }
        //authenticate to the social network:
        Social.localUser.Authenticate( ( result ) => {
            // The result is handled in a coroutine so the failure notice can wait a frame.
            StartCoroutine(AuthenticateReturn(result));
        } );
    }

	/// <summary>
	/// When signed in, shows the UI at once. Otherwise it signs in first and shows the UI only on
	/// success.
	/// </summary>
	public void OpenAchievements(){
		if ( Social.localUser.authenticated ) {
		    Social.ShowAchievementsUI();
        }
		else {
			//check for any subscribers:
			if ( onBeginAuthenticate != null )
				onBeginAuthenticate();
			
			//is not authenticates -> try to authenticate:
			Social.localUser.Authenticate( ( result ) => {
					StartCoroutine( AuthenticateReturn( result, Social.ShowAchievementsUI ) );
            } );
		}
	}
	
	public void OpenLeaderboard(){
		if ( Social.localUser.authenticated ) {
		    Social.ShowLeaderboardUI();
        } else {
			
			if ( onBeginAuthenticate != null )
				onBeginAuthenticate();
			
			//is not authenticates -> try to authenticate:
			Social.localUser.Authenticate( ( result ) => {
					StartCoroutine( AuthenticateReturnLeaderboard( result, Social.ShowLeaderboardUI ) );
            } );
		}
	}

	/// <summary>
	/// Same flow as AuthenticateReturn, but pushes pending leaderboard scores instead of
	/// achievement progress.
	/// </summary>
	IEnumerator AuthenticateReturnLeaderboard( bool result, Action actionOnSuccess = null ) {
		
		// onEndAuthenticate fires for both outcomes, always before onAuthenticationFail.
		if ( onEndAuthenticate != null )
			onEndAuthenticate();
		
		if ( result ) {
			//user logged in
			//try to report all pending scores:
			
			if ( LeaderboardManager.hasInstance ) {
				LeaderboardManager.instance.ReportAllScores();
			}
			
			//check there is an action to execute:
			if ( actionOnSuccess != null )
				actionOnSuccess();
			
		} else {
			//wait for the next frame..
			yield return 0;
			
			//notify any subscribers:
			if ( onAuthenticationFail != null )
				onAuthenticationFail();
			
			DebugUtils.LogError( "Failed to authenticate user ( leaderboard )" );
		}
		
		//wait for then end of the frame
		yield return 0;
	}
	
	IEnumerator AuthenticateReturn( bool result, Action actionOnSuccess = null ){
		
		if ( onEndAuthenticate != null )
			onEndAuthenticate();
		
		if ( result ) {
			//user logged in
			//try to report all pending achievement progress:

			if ( AchievementManager.hasInstance ) {
				AchievementManager.instance.ReportProgressOnAll();
			}
			
			//check there is an action to execute:
			if ( actionOnSuccess != null )
				actionOnSuccess();
			
		} else {
			//wait for the next frame..
			yield return 0;
			
			//notify any subscribers:
			if ( onAuthenticationFail != null )
				onAuthenticationFail();
			
			DebugUtils.LogError( "Failed to authenticate user ( achievements )" );
		}
		
		//wait for then end of the frame
		yield return 0;
	}
	#endregion

	#region unity interface methods
	//leaderboards.
	public void ReportScore( string leaderboardId, long scoreValue ) {
		// Social.ReportScore takes the score first and the board id second.
		Social.ReportScore( scoreValue, leaderboardId, ( success ) => {
			DebugUtils.LogError( "Reported score result: " + ( success ? " SUCCESS" : "FAIL" ) );
		});
	}
	
	public void LoadScores( string leaderboardID ){
		Social.LoadScores( leaderboardID, ( scores ) => {
			if( scores.Length > 0 ){
				DebugUtils.Log( "Got " + scores.Length + " scores");
				string output = "Leaderboard:\n";
				foreach( IScore score in scores ){
					output += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";
				}
				DebugUtils.Log( output );
			}
			else{
				DebugUtils.Log( "No scores loaded" );
			}
		} );
	}
	
	private void LeaderboardReportResult( bool result ) {
		DebugUtils.Log( "Returned from reporting score: " + result );
	}
	
	private void LeaderboardLoadResult( IScore result ) {
		DebugUtils.Log( "Load score report result: " + result.value );
	}
	
	//achievements
	public void ReportAchievement( string achievementID, double progress ) {
		// progress is a percentage from 0 to 100, as AchievementManager sends it; 100 completes
		// the achievement.
		Social.ReportProgress( achievementID, progress, AchievementReportResult );
	}
	
	private void AchievementReportResult( bool result ) {
		DebugUtils.Log( "Returned from reporting achievement: " + result );
	}
	
	//all achievemnts
	public void OutputAchievements( IAchievementDescription[] list ) {
		DebugUtils.Log( "achievements.........." );
		foreach ( IAchievementDescription desc in list ) {
			DebugUtils.Log( desc.id );
		}
	}
	
	//achievements progress
	public void GetAchievementsProgress( Action<IAchievement[]> callback ){
		// AchievementManager passes CompareAchievementsProgress here, and that callback is what
		// marks it initialized.
		Social.LoadAchievements( callback );
	}

	public void ResetAchievements() {
		// Only Game Center is cleared; with useGameCenter off, nothing is reset on the service.
		if ( useGameCenter ) {
			GameCenterPlatform.ResetAllAchievements( DebugResult );
		}
	}
	
	private void DebugResult( bool result ) {
		DebugUtils.Log( "Debug Social Callback - Returned: " + result );
	}
	#endregion
}
