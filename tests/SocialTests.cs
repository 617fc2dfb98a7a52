/*
 * Rides runs to game over and checks what reaches the leaderboard, the achievements and the saved
 * statistics, plus the Facebook share and login messages read from captured output.
 * RideUntilGameOver is the common path: it starts a run from the menu, waits for the game-over
 * menu and parses the distance it shows. Social.ReportedScores and Social.ReportedProgress are the
 * dictionaries the tests read back, keyed by board id and achievement id. SignedOutPlatform is
 * installed as Social.Active inside Boot's setup, so a refused sign-in is in place from the first
 * attempt.
 */
using System;
using System.Collections.Generic;
using Soomla;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using Xunit;
using Random = UnityEngine.Random;

public class SocialTests : GameTest
{
	/// <summary>
	/// Leaderboard id under which every score here is looked up; the achievement ids built in the
	/// theory share its prefix.
	/// </summary>
	private const string Board = "CgkI_distance";

	/// <summary>Rides from the main menu until the game-over menu shows; returns the distance it shows.</summary>
	private static int RideUntilGameOver()
	{
		StartRun();
		// Polls once a second and gives up after 120 waits; the extra second gives the game-over
		// menu time before its distance text is parsed.
		for (int i = 0; i < 120 && GameObject.Find("Game Over") == null; i++) Wait(1);
		Wait(1);
		return int.Parse(Find<TextMesh>("Distance").text);
	}

	[Fact]
	public void GameOverReportsTheScoreAsANewRecordAndKeepsTheStatisticsAcrossARestart()
	{
		Assert.True(Social.localUser.authenticated);
		// Raised before the run so the save at game over can be read from PlayerPrefs, and after
		// Boot from the reloaded controller.
		SocialController.Instance.ObstacleCount += 3;
		int distance = RideUntilGameOver();

		Assert.True(distance > 0);
		Assert.Equal(new long[] { distance }, Social.ReportedScores[Board]);
		Assert.True(Find<SpriteRenderer>("New Record").enabled);
		Assert.Equal(3, PlayerPrefs.GetInt("ObstacleCount"));

		// Boot restarts the game, so the count seen next comes back from PlayerPrefs rather than
		// memory.
		Boot();
		Assert.Equal(3, SocialController.Instance.ObstacleCount);
		// The board kept the score: the same distance again is no record.
		Assert.Equal(distance, RideUntilGameOver());
		// The recorded list keeps every report in order, so the repeated distance is appended, not
		// replacing the first.
		Assert.Equal(new long[] { distance, distance }, Social.ReportedScores[Board]);
		Assert.False(Find<SpriteRenderer>("New Record").enabled);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(100000, false)]
	public void TheNewRecordShowsOnlyAboveTheBestScoreOnTheBoard(int best, bool record)
	{
		// Seeds the board with a prior best: 0 is beaten by any positive distance, while 100000 is
		// taken as more than a run reaches.
		SocialController.Instance.Leaderboard.ReportScore(best);
		int distance = RideUntilGameOver();

		// The seeded best is the first entry, so the run's report follows it.
		Assert.Equal(new long[] { best, distance }, Social.ReportedScores[Board]);
		Assert.Equal(record, Find<SpriteRenderer>("New Record").enabled);
	}

	[Theory]
	[InlineData("grapple10", 10, false)]
	[InlineData("grapple10", 11, true)]
	[InlineData("wreck10", 10, false)]
	[InlineData("wreck10", 11, true)]
	[InlineData("ride100", 100, false)]
	[InlineData("ride100", 101, true)]
	public void AnAchievementUnlocksOncePastItsRequirement(string achievement, int count, bool unlocked)
	{
		string id = "CgkI_" + achievement;
		// Picks the counter each achievement watches; ride100 is driven through the chassis
		// distance bonus. The cases show the rule is strictly greater: 10 or 100 unlock nothing,
		// 11 or 101 do.
		Action<int> raise = achievement == "grapple10" ? n => SocialController.Instance.GrappleCount = n
			: achievement == "wreck10" ? n => SocialController.Instance.ObstacleCount = n
			: n => Master.Chassis.TravelledDistanceBonus = n;
		raise(count);
		Wait(0.1f);
		Assert.Equal(unlocked, Social.ReportedProgress.ContainsKey(id));
		if (!unlocked) return;

		// An unlock is reported as full progress, 100.
		Assert.Equal(100.0, Social.ReportedProgress[id]);
		// Cleared and raised again, nothing is reported, so each achievement unlocks once.
		Social.ReportedProgress.Clear();
		raise(count + 1);
		Wait(0.1f);
		Assert.Empty(Social.ReportedProgress);
	}

	/// <summary>A sign-in that the player refuses; it would still record whatever is reported.</summary>
	private class SignedOutPlatform : ISocialPlatform, ILocalUser
	{
		/// <summary>
		/// Serves leaderboard creation and score loading, the calls this platform doesn't answer
		/// itself.
		/// </summary>
		private readonly LocalSocialPlatform local = new LocalSocialPlatform();
		public ILocalUser localUser { get { return this; } }
		public string userName { get { return ""; } }
		public string id { get { return ""; } }
		public bool authenticated { get { return false; } }
		/// <summary>
		/// Always refuses, which the game answers by printing "Could not authenticate."
		/// </summary>
		public void Authenticate(Action<bool> callback) { callback(false); }
		/// <summary>
		/// Records a one-element list, replacing rather than appending; the signed-out test expects
		/// nothing to arrive here at all.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback) { Social.ReportedScores[board] = new List<long> { score }; }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Social.ReportedProgress[achievementID] = progress; }
		public ILeaderboard CreateLeaderboard() { return local.CreateLeaderboard(); }
		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { local.LoadScores(leaderboardID, callback); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}

	[Fact]
	public void SignedOutTheGameStillEndsWithItsDistanceAndFacebookStillStartsButNothingIsReported()
	{
		string printed = Printed(() => Boot(() => Social.Active = new SignedOutPlatform()));
		Assert.Contains("Could not authenticate.", printed);
		Assert.True(FB.IsInitialized);
		Assert.Equal(SceneType.Menu, CurrentScene);

		// 50 is well past grapple10's requirement, yet nothing may be reported while signed out;
		// the count is still saved.
		SocialController.Instance.GrappleCount = 50;
		int distance = RideUntilGameOver();

		Assert.True(distance > 0);
		Assert.Empty(Social.ReportedScores);
		Assert.Empty(Social.ReportedProgress);
		Assert.Equal(50, PlayerPrefs.GetInt("GrappleCount"));
	}

	[Fact]
	public void ShareBragsTheDistanceInTheFacebookFeedDialog()
	{
		Assert.True(FB.IsInitialized);
		int distance = RideUntilGameOver();

		// Share prints the dialog address it would open; the distance appears URL-encoded, and
		// carriage returns are stripped so the check holds for either line ending.
		string printed = Printed(() => Click("Share"));

		Assert.Contains("https://www.facebook.com/dialog/feed?app_id=", printed);
		Assert.Contains("Behold!%20My%20latest%20record%20on%20Soul%20Rush:%20" + distance + "\n", printed.Replace("\r", ""));
	}

	[Fact]
	public void AFacebookSessionLeftFromBeforeIsPickedUpAtStart()
	{
		// Logging in inside Boot's setup leaves a session in place before startup, which the game
		// then reports as already logged in.
		string printed = Printed(() => Boot(() => FB.Login()));

		Assert.Contains("Already logged in.", printed);
		Assert.Contains("Logged in. ID: local-facebook-user", printed);
		Assert.Equal(SceneType.Menu, CurrentScene);
	}
}
