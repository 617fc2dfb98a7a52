// Stand-in for the Google Play Games plug-in's client types (IPlayGamesClient, DummyClient, AndroidClient): the dummy
// client answers every call unsigned-in, as the plug-in's editor client does; the Android client signs in locally and
// passes scores and achievements to UnityEngine.Social, which keeps them in memory.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback, bool silent);
		bool IsAuthenticated();
		void SignOut();
		string GetUserId();
		string GetUserDisplayName();
		void UnlockAchievement(string achId, Action<bool> callback);
		void SubmitScore(string lbId, long score, Action<bool> callback);
	}

	public class DummyClient : IPlayGamesClient
	{
		public void Authenticate(Action<bool> callback, bool silent) { if (callback != null) callback(false); }
		public bool IsAuthenticated() { return false; }
		public void SignOut() { }
		public string GetUserId() { return "DummyID"; }
		public string GetUserDisplayName() { return "Player"; }
		public void UnlockAchievement(string achId, Action<bool> callback) { if (callback != null) callback(false); }
		public void SubmitScore(string lbId, long score, Action<bool> callback) { if (callback != null) callback(false); }
	}
}

namespace GooglePlayGames.Android
{
	using GooglePlayGames.BasicApi;

	public class AndroidClient : IPlayGamesClient
	{
		private bool authenticated;

		public void Authenticate(Action<bool> callback, bool silent)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}

		public bool IsAuthenticated() { return authenticated; }
		public void SignOut() { authenticated = false; }
		public string GetUserId() { return Social.localUser.id; }
		public string GetUserDisplayName() { return Social.localUser.userName; }
		public void UnlockAchievement(string achId, Action<bool> callback) { Social.ReportProgress(achId, 100.0, callback); }
		public void SubmitScore(string lbId, long score, Action<bool> callback) { Social.ReportScore(score, lbId, callback); }
	}
}
