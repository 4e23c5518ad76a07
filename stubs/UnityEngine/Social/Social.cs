// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms, UnityEngine.SocialPlatforms.GameCenter).
// One in-memory platform (Local): the local user authenticates; reported scores and achievement progress are kept
// in memory and loaded back; the achievements/leaderboard views print that they opened. Callbacks run at once.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
	}

	public interface IScore
	{
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public class LocalUser : ILocalUser
	{
		public string id { get { return "local-player"; } }
		public bool authenticated { get { return Local.authenticated; } }
		public void Authenticate(Action<bool> callback)
		{
			Local.authenticated = Local.authenticationSucceeds;
			Debug.Log("Social: local user " + (Local.authenticated ? "authenticated" : "failed to authenticate"));
			if (callback != null) callback(Local.authenticated);
		}
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
	}

	public class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public DateTime date { get; internal set; }
		public string formattedValue { get { return value.ToString(); } }
		public string userID { get; internal set; }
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
		// The views opened ("achievements" or "leaderboard"), in order.
		public static readonly List<string> viewsOpened = new List<string>();
		public static bool showCompletionBanner;

		static readonly LocalUser s_User = new LocalUser();

		public static void ResetState()
		{
			authenticationSucceeds = true;
			authenticated = false;
			reportedScores.Clear();
			achievements.Clear();
			viewsOpened.Clear();
			showCompletionBanner = false;
		}

		static DateTime Now { get { return new DateTime(2013, 1, 1).AddSeconds(Time.realtimeSinceStartup); } }

		public ILocalUser localUser { get { return s_User; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!authenticated || string.IsNullOrEmpty(achievementID)) { if (callback != null) callback(false); return; }
			Achievement a;
			if (!achievements.TryGetValue(achievementID, out a)) achievements[achievementID] = a = new Achievement { id = achievementID };
			bool completedNow = !a.completed && progress >= 100.0;
			if (progress > a.percentCompleted) a.percentCompleted = Math.Min(progress, 100.0);
			Debug.Log("Social: achievement " + achievementID + " progress " + a.percentCompleted + "%");
			if (completedNow && showCompletionBanner) Debug.Log("Social: achievement completed banner: " + achievementID);
			if (callback != null) callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			if (authenticated)
				foreach (Achievement a in achievements.Values) list.Add(new Achievement { id = a.id, percentCompleted = a.percentCompleted });
			if (callback != null) callback(list.ToArray());
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!authenticated || string.IsNullOrEmpty(board)) { if (callback != null) callback(false); return; }
			reportedScores.Add(new Score { leaderboardID = board, value = score, userID = s_User.id, date = Now });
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

		public void ShowAchievementsUI() { viewsOpened.Add("achievements"); Debug.Log("Social: achievements view opened"); }
		public void ShowLeaderboardUI() { viewsOpened.Add("leaderboard"); Debug.Log("Social: leaderboard view opened"); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
		/// <summary>
		/// Only sets the flag that makes ReportProgress log a banner line when an achievement first
		/// reaches 100, unlike Unity, where this tells Game Center to show its own completion
		/// banner.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { showCompletionBanner = value; }
		/// <summary>
		/// Clears only the in-memory progress and answers true at once, unlike Unity, where the
		/// reset goes to Game Center and its callback comes later.
		/// </summary>
		public static void ResetAllAchievements(Action<bool> callback)
		{
			achievements.Clear();
			Debug.Log("Social: all achievements reset");
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_Active;

		/// <summary>
		/// When unset, this always makes a Local platform, unlike Unity, which picks one for the
		/// build target, such as Game Center on iOS.
		/// </summary>
		public static ISocialPlatform Active { get { if (s_Active == null) s_Active = new Local(); return s_Active; } set { s_Active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		// For Host.Reset: forget the platform and its state.
		internal static void EngineReset() { s_Active = null; Local.ResetState(); }
	}
}
