/*
 * Keeps a single total-score entry, restores it from the save system on start, writes it back, and
 * forwards scores to SocialNetworkManager. SetScore always writes entry zero, so the store holds
 * one entry whatever id is passed. ReportAllScores sends every stored entry and is called by
 * SocialNetworkManager once the user signs in for the leaderboard.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

public class LeaderboardManager : SingletonBehaviour<LeaderboardManager> {

	#region structures
	
	[SerializeField]
	public class LeaderboardEntry{
		public string id = string.Empty;
		public long score = 0;
	}
	
	[SerializeField]
	public class LeaderboardStore{
		public LeaderboardEntry[] entries = new LeaderboardEntry[0];
	}

	#endregion

	#region private members
	private LeaderboardStore _store = new LeaderboardStore();

	#endregion

	#region unity interface
	// Use this for initialization
	void Start () {
		// Seeds one default entry with score 1, used when nothing is saved.
		_store.entries = new LeaderboardEntry[1];
		_store.entries[0] = new LeaderboardEntry();
		_store.entries[0].id = "TotalScores";
		_store.entries[0].score = 1;

		LeaderboardStore lStore = Framework.SaveSystem.LoadGameData<LeaderboardStore>( ( int )SAVE_DATA.LEADERBOARDS );

		if ( lStore != null ) {
			DebugUtils.Log("Loaded Score >> lStore.entries[0].score: " + lStore.entries[0].score);
			DebugUtils.Log("Score in _store,  PRIOR to 'overwrite' : " + _store.entries[0].score);
			// Only the first loaded entry is read, and passing false means the restored score is
			// also reported.
			SetScore("TotalScores", lStore.entries[0].score, false);
			DebugUtils.Log("Score in _store,  AFTER the 'overwrite': " + _store.entries[0].score);
		}else{
			DebugUtils.Log( "No leaderboard entry saved" );
		}

		// Saving here writes the seeded default when no data was loaded.
		Save();
	}
	
	void Save(){
		Framework.SaveSystem.SaveGameData<LeaderboardStore>( ( int )SAVE_DATA.LEADERBOARDS, _store );
	}

	void SetScore( string id, long leaderboardValue, bool bypassReporting = false ) {
		_store.entries[0].id = id;
		_store.entries[0].score = leaderboardValue;

		if ( ! bypassReporting ) {
			//report the leaderboard progress:
			ReportScore( _store.entries[0].id, _store.entries[0].score );
        }
	}
	
	/// <summary>
	/// Only the id is used; the loaded scores are only logged by SocialNetworkManager.
	/// </summary>
	public void LoadScoreFromLeaderboard( string leaderboardId, long score ){
		SocialNetworkManager.instance.LoadScores( leaderboardId );
	}

	public void ReportScore( string leaderboardId, long score ){
		SocialNetworkManager.instance.ReportScore( leaderboardId, score );
	}

	public void ReportAllScores(){
		if ( ! _instance )
			return;

		foreach ( LeaderboardEntry entry in _store.entries ) {
			DebugUtils.Log( "Reporting to leaderboard: " + entry.id + "  with score: " + entry.score );
			SocialNetworkManager.instance.ReportScore( entry.id, entry.score );
		}
	}

	#endregion
}
