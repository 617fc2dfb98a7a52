// Stand-in for Unity's UnityEngine.Social and the UnityEngine.SocialPlatforms types it uses: a local sign-in that always
// succeeds and keeps every reported score and achievement progress, across a restart in PlayerPrefs as a score service
// keeps its boards (nothing goes over a network).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		// Board id -> the scores reported to it, in order.
		public static readonly Dictionary<string, List<long>> ReportedScores = new Dictionary<string, List<long>>();
		// Achievement id -> the last progress reported for it.
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

		private const string ScoresKey = "Social.ReportedScores", ProgressKey = "Social.ReportedProgress";

		static Social() { Load(); }

		public static ISocialPlatform Active { get; set; } = new LocalSocialPlatform();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }

		// Signs the user out and reads back what was reported (for a fresh world, as at a restart).
		public static void Reset()
		{
			Load();
			Active = new LocalSocialPlatform();
		}

		// Writes what was reported to the preferences: "board=score,score;..." and "achievement=progress;...".
		internal static void Keep()
		{
			PlayerPrefs.SetString(ScoresKey, string.Join(";", ReportedScores.Select(pair => pair.Key + "=" + string.Join(",", pair.Value))));
			PlayerPrefs.SetString(ProgressKey, string.Join(";", ReportedProgress.Select(pair => pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture))));
		}

		private static void Load()
		{
			ReportedScores.Clear();
			ReportedProgress.Clear();
			foreach (string[] pair in Pairs(ScoresKey))
				ReportedScores[pair[0]] = pair[1].Split(',').Select(score => long.Parse(score, CultureInfo.InvariantCulture)).ToList();
			foreach (string[] pair in Pairs(ProgressKey))
				ReportedProgress[pair[0]] = double.Parse(pair[1], CultureInfo.InvariantCulture);
		}

		private static IEnumerable<string[]> Pairs(string key)
		{
			return PlayerPrefs.GetString(key).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('='));
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global = 0, FriendsOnly = 1 }
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

	public struct Range
	{
		public int from, count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		string userID { get; }
		int rank { get; }
		string formattedValue { get; }
		void ReportScore(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		bool loading { get; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
		string title { get; }
		void LoadScores(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		ILeaderboard CreateLeaderboard();
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public string userName { get { return "Player"; } }
		public string id { get { return "local-player"; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}
	}

	public class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
		public int rank { get; set; }
		public string formattedValue { get { return value.ToString(); } }

		public void ReportScore(Action<bool> callback) { Social.ReportScore(value, leaderboardID, callback); }
	}

	// A board holds the local user's scores reported to its id; the best is localUserScore.
	public class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public Range range { get; set; } = new Range(1, 10);
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;
		public bool loading { get { return false; } }
		public IScore localUserScore { get; private set; }
		public IScore[] scores { get; private set; } = new IScore[0];
		public string title { get { return id; } }

		public void LoadScores(Action<bool> callback)
		{
			Social.LoadScores(id, loaded =>
			{
				scores = loaded;
				// With no scores reported to the board, localUserScore becomes null, and the
				// callback still receives true.
				localUserScore = loaded.FirstOrDefault();
				if (callback != null) callback(true);
			});
		}
	}

	// The default platform: signs in at once and, once signed in, records into Social.ReportedScores / ReportedProgress
	// and keeps them.
	public class LocalSocialPlatform : ISocialPlatform
	{
		private readonly LocalUser user = new LocalUser();

		public ILocalUser localUser { get { return user; } }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				List<long> list;
				if (!Social.ReportedScores.TryGetValue(board ?? "", out list))
					Social.ReportedScores[board ?? ""] = list = new List<long>();
				list.Add(score);
				Social.Keep();
			}
			if (callback != null) callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				Social.ReportedProgress[achievementID ?? ""] = progress;
				Social.Keep();
			}
			if (callback != null) callback(user.authenticated);
		}

		public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

		// The local user's best score on that board (a board keeps one entry a user), ranked first.
		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			List<long> list;
			Social.ReportedScores.TryGetValue(leaderboardID ?? "", out list);
			// Only the best score reported to the board comes back, as one entry ranked 1, or none
			// if nothing was reported; Unity's local platform returns every score it holds for the
			// board, sorted. For example, after reports of 40, 90 and 70, this returns one score
			// of 90.
			IScore[] loaded = (list ?? new List<long>()).OrderByDescending(s => s).Take(1)
				.Select((s, i) => (IScore)new Score { leaderboardID = leaderboardID, value = s, userID = user.id, rank = i + 1 }).ToArray();
			if (callback != null) callback(loaded);
		}

		public void ShowAchievementsUI() { Console.WriteLine("ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Console.WriteLine("ShowLeaderboardUI"); }
	}
}
