using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Game
{
	/// <summary>
	/// The score is reported under androidId.
	/// </summary>
	public class Leaderboard : ScriptableObject
	{
		[SerializeField]
		private string id;

		[SerializeField]
		private string androidId;

		private ILeaderboard leaderboard;

		public string Id
		{
			get
			{
				return this.androidId;
			}
		}

		public void Initialize()
		{
		}

		public bool IsHighScore(int score)
		{
			// Always false.
			return false;
		}

		public void ReportScore(int score)
		{
			// The int score is widened to long, as the Social API requires.
			Social.ReportScore((long)score, this.Id, new Action<bool>(this.OnScoreReported));
		}

		private void OnScoreReported(bool success)
		{
			if (!success)
			{
				Debug.Log("Could not report score.");
			}
		}

		private void OnScoresLoaded(bool success)
		{
			if (!success)
			{
				Debug.Log("Could not load scores.");
			}
		}
	}
}
