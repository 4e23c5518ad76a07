using System;
using UnityEngine;

using System.Xml;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Holds progress per achievement id in the same raw units as its targetAmount; the game service
/// only ever sees it as a percentage.
/// </summary>
public class AchievementManager : SingletonBehaviour<AchievementManager> {

	#region structures
	
	[System.Serializable]
	public class AchievementProgress{
		/// <summary>
		/// Raw amount towards targetAmount, not a percentage.
		/// </summary>
		public float progressValue = 0;
		public string id = string.Empty;
		public float targetAmount = 0;
	}
	
	[System.Serializable]
	public class AchievementStore{
		/// <summary>
		/// Built in the order of the achievement nodes in Achievements.xml.
		/// </summary>
		public AchievementProgress[] achievements = new AchievementProgress[0];
	}
	#endregion

	#region private members
	bool _initialized = false;
	AchievementStore _store = new AchievementStore();
	#endregion

	#region unity interface
	// Use this for initialization
	void Start () {
		//get the xml file first:
		var refAssetText = Resources.Load( "Achievements", typeof(TextAsset) ) as TextAsset;
		
		if ( refAssetText == null ) {
			DebugUtils.LogError( "Unable to find Achievements.xml in the Resources folder" );
			return;
		}
		
		//create a ref to an XML doc
		XmlDocument xDoc = new XmlDocument();
		// No external entities or DTDs are fetched while the XML is parsed.
		xDoc.XmlResolver = null;

		//load the text in the TextAsset into this xml doc:
		xDoc.LoadXml( refAssetText.text );
		
		//if there was any data in the file, set the achievements object to be the correct size for all the achievements in the file
		_store.achievements = new AchievementProgress[xDoc.LastChild.ChildNodes.Count];

		var i = 0;

		//loop over the child nodes:
		foreach ( XmlNode node in xDoc.LastChild.ChildNodes ) {
			_store.achievements[i] = new AchievementProgress()
			{
				id = node.Attributes["id"].Value,
				targetAmount = Convert.ToSingle( node.Attributes["target"].Value )
			};

			i++;
		}	

			
		//load the stored achievement data:
		var inStore = Framework.SaveSystem.LoadGameData<AchievementStore>( ( int )SAVE_DATA.ACHIVEMENTS );

		if ( inStore != null ) {
			DebugUtils.Log( "Achievement progress exists. Loading progress from storage into memory!" );
			
			//loop over all the stores achievements and use them to set the need values
			foreach ( AchievementProgress prog in inStore.achievements ) {
				SetProgressForAchievement( prog.id, prog.progressValue, true );
			}

		} else {
			DebugUtils.Log( "No achievement progress saved" );
		}

		//save the achievements out ( now fixed with the correct values )
		Save();

		//this tells the SocialNetworkManager to get achievements progress for us:
		SocialNetworkManager.instance.GetAchievementsProgress( CompareAchievementsProgress );
	}
	
	void CompareAchievementsProgress( IAchievement[] achievementsList ) {
		//this is called once the achievements progress has been gathered from the Social network
		
		foreach ( IAchievement achieve in achievementsList ) {
            // percentCompleted runs 0-100 and is turned into a fraction. For example, 40% of a
            // target of 50 gives 20. Local progress is only ever raised here.
            SetMaximumProgressForAchievement( achieve.id, (float)achieve.percentCompleted / 100f );
		}
		
		//force save so that the new data is written out locally:
		Save();
		
		//we are now initialized on the Social Network
		//force the achievements manager to push any progress it knows about out onto the social network
		//and update our local progress to reflect the social network too:
		_initialized = true;
		ReportProgressOnAll();
	}
	
	/// <summary>
	/// Clears progress on the service, then zeroes, saves and reports every local entry.
	/// </summary>
	public void ResetAllAchievements(){
		SocialNetworkManager.instance.ResetAchievements();
		
		foreach ( AchievementProgress prog in _store.achievements ) {
			SetProgressForAchievement( prog.id, 0, true );
		}
		
		Save();
		
		ReportProgressOnAll();
	}
	
	public void ResetAllAchievementsManually(){
		DebugUtils.Log("ResetAllAchievemntsManually: from achievement manager - Game Center");
		ResetAllAchievements(); //the call to 'ResetAllAchievements'... will clear out ( *reset* ) all the existent achievements, in 'Game Center'.
		
		DebugUtils.Log("ResetAllAchievemntsManually: from achievement manager - Local Storage");
		for(int i=0; i < _store.achievements.Length ; i++){
			_store.achievements[i].progressValue = 0.0F; //reinitialized / set, to  initial values ( uncompleted )
		}
		
		DebugUtils.Log("ResetAllAchievemntsManually: Saving local storage \"_store\"");
		Save(); //the call to 'Save()' ... is what will force the save of this data... so, the reinitialization
	}
	
	public void Save(){
		Framework.SaveSystem.SaveGameData<AchievementStore>( ( int )SAVE_DATA.ACHIVEMENTS, _store );
	}
	
	/// <summary>
	/// progressPercentage is a 0-1 fraction of targetAmount. Stored progress never goes down, and
	/// unknown ids are ignored without a log.
	/// </summary>
	public void SetMaximumProgressForAchievement( string id, float progressPercentage ) {
		for ( int i = 0; i < _store.achievements.Length; i++ ) {
			if ( _store.achievements[i].id == id ) {
				_store.achievements[i].progressValue = Mathf.Max( _store.achievements[i].progressValue, progressPercentage * _store.achievements[i].targetAmount );
				return;  //nothing more to do if we are here
			}
		}
		
		//if we are here, the achievement id didn't match any of the ones we know about
	}
	
	public void ReportProgressOnAll(){
		
		// Nothing is pushed until the service's own progress has been merged in
		// CompareAchievementsProgress.
		if ( ! _initialized ) {
            DebugUtils.Log("Not initialized -> Cannot report progress on all achievements");
            return;
		}

		foreach ( AchievementProgress achieve in _store.achievements ) {
			if( achieve == null )
				continue;
			
			DebugUtils.Log( "Reporting achievement: " + achieve.id + " at " + achieve.progressValue );
			// Progress past the target reports as 100. For example, 30 of 20 clamps to 1 and is
			// sent as 100, while 5 of 20 is sent as 25.
			var percentage = Mathf.Clamp01( achieve.progressValue / achieve.targetAmount );
			percentage *= 100;
			SocialNetworkManager.instance.ReportAchievement( achieve.id, percentage );
		}
	}
	
	public void ReportProgressOn( string id ) {
		for ( int i = 0; i < _store.achievements.Length; i++ ) {
			if ( _store.achievements[i].id == id ) {
				//found the achievement -> report it:
				Report( _store.achievements[i] );
				return;
			}
		}
	}
	
	/// <summary>
	/// Sets an absolute value, so unlike SetMaximumProgressForAchievement it can lower progress.
	/// With bypassReporting it is neither reported nor saved, so the caller must Save.
	/// </summary>
	public void SetProgressForAchievement( string id, float progressValue, bool bypassReporting = false ) {
		for ( int i = 0; i < _store.achievements.Length; i++ ) {
			if ( _store.achievements[i].id == id ) {
				_store.achievements[i].progressValue = progressValue;
				if ( ! bypassReporting ) {
					//report the achievement progress:
					Report( _store.achievements[i] );
					//save to local storage:
					Save();
				}
				
				return;  //quit the loop
			}
		}
		
		//if we get here, the achievement didn't exist
		DebugUtils.LogError( "Trying to set progress for achievement that doesn't exist: " + id );
	}
	
	/// <summary>
	/// Before initialization the report is dropped; ReportProgressOnAll catches up once the service
	/// data is merged.
	/// </summary>
	private void Report( AchievementProgress prog ) {
		if ( _initialized ) {
			var percentage = Mathf.Clamp01( prog.progressValue / prog.targetAmount );
			percentage *= 100;
			SocialNetworkManager.instance.ReportAchievement( prog.id, percentage );
		}
	}
	
	/// <summary>
	/// Adds raw units with no cap on the stored value; reports still clamp at 100.
	/// </summary>
	public void IncrementProgressForAchievement( string id, float incValue, bool bypassReporting = false ) {
		for ( int i = 0; i < _store.achievements.Length; i++ ) {
			if ( _store.achievements[i].id == id ) {
				//increment the progress:
				var prog = _store.achievements[i];
				prog.progressValue += incValue;
				
				if ( ! bypassReporting ) {
					//report the achievement progress:
					Report( prog );
					//save to local storage:
					Save();
				}
				
				return;  //quit the loop
			}
		}
		
		//if we get here, the achievement didn't exist
		DebugUtils.LogError( "Trying to increment progress for achievement that doesn't exist: " + id );
	}

	#endregion

}
