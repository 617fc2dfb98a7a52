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
			this.leaderboard = Social.CreateLeaderboard();
			this.leaderboard.id = this.Id;
			this.leaderboard.LoadScores(new Action<bool>(this.OnScoresLoaded));
		}

		public bool IsHighScore(int score)
		{
			// With no score of the local user's yet, any score is a record.
			return this.leaderboard.localUserScore == null || score > this.leaderboard.localUserScore.value;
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
			else
			{
				// Reloads the board so the next IsHighScore sees this score.
				this.leaderboard.LoadScores(new Action<bool>(this.OnScoresLoaded));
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
