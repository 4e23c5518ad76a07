// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms, UnityEngine.SocialPlatforms.GameCenter).
// One in-memory platform (Local): the local user authenticates; reported scores and achievement progress are kept
// in memory and loaded back; the achievements/leaderboard views print that they opened. Callbacks run at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online }
	public enum UserScope { }
	public enum TimeScope { }

	public struct Range
	{
		public int from;
		public int count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
	}

	public interface IScore
	{
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}

	public class LocalUser : ILocalUser
	{
		public string userName { get { return "Player"; } }
		public string id { get { return "local-player"; } }
		public bool isFriend { get { return false; } }
		public UserState state { get { return UserState.Online; } }
		public Texture2D image { get { return null; } }
		public IUserProfile[] friends { get { return new IUserProfile[0]; } }
		public bool authenticated { get { return Local.authenticated; } }
		public bool underage { get { return false; } }
		public void Authenticate(Action<bool> callback)
		{
			Local.authenticated = Local.authenticationSucceeds;
			Debug.Log("Social: local user " + (Local.authenticated ? "authenticated" : "failed to authenticate"));
			if (callback != null) callback(Local.authenticated);
		}
		public void LoadFriends(Action<bool> callback) { if (callback != null) callback(Local.authenticated); }
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public bool hidden { get { return false; } }
		public DateTime lastReportedDate { get; internal set; }
		public void ReportProgress(Action<bool> callback) { Social.ReportProgress(id, percentCompleted, callback); }
		public override string ToString() { return id + " " + percentCompleted + "%"; }
	}

	public class AchievementDescription : IAchievementDescription
	{
		public string id { get; set; }
		public string title { get; set; }
		public Texture2D image { get { return null; } }
		public string achievedDescription { get; set; }
		public string unachievedDescription { get; set; }
		public bool hidden { get; set; }
		public int points { get; set; }
	}

	public class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public DateTime date { get; internal set; }
		public string formattedValue { get { return value.ToString(); } }
		public string userID { get; internal set; }
		public int rank { get; internal set; }
		public void ReportScore(Action<bool> callback) { Social.ReportScore(value, leaderboardID, callback); }
		public override string ToString() { return leaderboardID + " " + value; }
	}

	public class Leaderboard : ILeaderboard
	{
		IScore[] m_Scores = new IScore[0];
		public Leaderboard() { range = new Range(1, 10); }
		public void SetUserFilter(string[] userIDs) { }
		public void LoadScores(Action<bool> callback) { Social.Active.LoadScores(this, callback); }
		public bool loading { get { return false; } }
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public Range range { get; set; }
		public TimeScope timeScope { get; set; }
		public IScore localUserScore { get { return m_Scores.Length > 0 ? m_Scores[0] : null; } }
		public uint maxRange { get { return (uint)m_Scores.Length; } }
		public IScore[] scores { get { return m_Scores; } internal set { m_Scores = value; } }
		public string title { get { return id; } }
	}

	// The in-memory platform. Its public statics are the state tests look at.
	public class Local : ISocialPlatform
	{
		public static bool authenticationSucceeds = true;
		public static bool authenticated;
		// Every score reported, in order.
		public static readonly List<Score> reportedScores = new List<Score>();
		// Progress by achievement id (percent, the highest reported).
		public static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		// Descriptions LoadAchievementDescriptions answers with (empty unless a test or the player fills it).
		public static readonly List<AchievementDescription> descriptions = new List<AchievementDescription>();
		// The views opened ("achievements", "leaderboard" or "leaderboard:<id>"), in order.
		public static readonly List<string> viewsOpened = new List<string>();
		public static bool showCompletionBanner;

		static readonly LocalUser s_User = new LocalUser();

		public static void ResetState()
		{
			authenticationSucceeds = true;
			authenticated = false;
			reportedScores.Clear();
			achievements.Clear();
			descriptions.Clear();
			viewsOpened.Clear();
			showCompletionBanner = false;
		}

		static DateTime Now { get { return new DateTime(2013, 1, 1).AddSeconds(Time.realtimeSinceStartup); } }

		public ILocalUser localUser { get { return s_User; } }

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!authenticated || string.IsNullOrEmpty(achievementID)) { if (callback != null) callback(false); return; }
			Achievement a;
			if (!achievements.TryGetValue(achievementID, out a)) achievements[achievementID] = a = new Achievement { id = achievementID };
			bool completedNow = !a.completed && progress >= 100.0;
			if (progress > a.percentCompleted) a.percentCompleted = Math.Min(progress, 100.0);
			a.lastReportedDate = Now;
			Debug.Log("Social: achievement " + achievementID + " progress " + a.percentCompleted + "%");
			if (completedNow && showCompletionBanner) Debug.Log("Social: achievement completed banner: " + achievementID);
			if (callback != null) callback(true);
		}

		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			if (callback != null) callback(descriptions.ToArray());
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			if (authenticated)
				foreach (Achievement a in achievements.Values) list.Add(new Achievement { id = a.id, percentCompleted = a.percentCompleted, lastReportedDate = a.lastReportedDate });
			if (callback != null) callback(list.ToArray());
		}

		public IAchievement CreateAchievement() { return new Achievement(); }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!authenticated || string.IsNullOrEmpty(board)) { if (callback != null) callback(false); return; }
			reportedScores.Add(new Score { leaderboardID = board, value = score, userID = s_User.id, date = Now, rank = 1 });
			Debug.Log("Social: score " + score + " reported to " + board);
			if (callback != null) callback(true);
		}

		// The local user's best score on the board (Game Center keeps the best one).
		static IScore[] Best(string board)
		{
			Score best = null;
			foreach (Score s in reportedScores)
				if (s.leaderboardID == board && (best == null || s.value > best.value)) best = s;
			return best != null && authenticated ? new IScore[] { best } : new IScore[0];
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(Best(leaderboardID)); }
		public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		public void LoadScores(ILeaderboard board, Action<bool> callback)
		{
			Leaderboard l = board as Leaderboard;
			if (l != null) l.scores = Best(board.id);
			if (callback != null) callback(authenticated);
		}
		public bool GetLoading(ILeaderboard board) { return false; }

		public void ShowAchievementsUI() { viewsOpened.Add("achievements"); Debug.Log("Social: achievements view opened"); }
		public void ShowLeaderboardUI() { viewsOpened.Add("leaderboard"); Debug.Log("Social: leaderboard view opened"); }
		internal void ShowLeaderboardUI(string id) { viewsOpened.Add("leaderboard:" + id); Debug.Log("Social: leaderboard view opened: " + id); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value) { showCompletionBanner = value; }
		public static void ResetAllAchievements(Action<bool> callback)
		{
			achievements.Clear();
			Debug.Log("Social: all achievements reset");
			if (callback != null) callback(true);
		}
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { new GameCenterPlatform().ShowLeaderboardUI(leaderboardID); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_Active;

		public static ISocialPlatform Active { get { if (s_Active == null) s_Active = new Local(); return s_Active; } set { s_Active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		// For Host.Reset: forget the platform and its state.
		internal static void EngineReset() { s_Active = null; Local.ResetState(); }
	}
}
