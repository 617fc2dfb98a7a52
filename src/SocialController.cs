using System.Collections.Generic;
using UnityEngine;
using Game;

/// <summary>
/// Signs the player in, holds the leaderboard and the achievements, and keeps the play counts
/// (in PlayerPrefs, under the count's name). A count that changes tells its listeners.
/// </summary>
public class SocialController : Singleton<SocialController>
{
	[SerializeField]
	private Leaderboard leaderboard;

	[SerializeField]
	private Achievement[] achievements;

	private readonly List<Achievement> grappleListeners = new List<Achievement>();
	private readonly List<Achievement> obstacleListeners = new List<Achievement>();
	private readonly List<Achievement> distanceListeners = new List<Achievement>();

	private int grappleCount;
	private int obstacleCount;

	#region Properties

	public Leaderboard Leaderboard
	{
		get
		{
			return leaderboard;
		}
	}

	public int SoulCount { get; set; }

	public int WreckingCount { get; set; }

	public int GrappleCount
	{
		get
		{
			return grappleCount;
		}
		set
		{
			grappleCount = value;
			Tell(grappleListeners, value);
		}
	}

	public int ObstacleCount
	{
		get
		{
			return obstacleCount;
		}
		set
		{
			obstacleCount = value;
			Tell(obstacleListeners, value);
		}
	}

	#endregion

	protected override void Awake()
	{
		base.Awake();
		SoulCount = PlayerPrefs.GetInt("SoulCount");
		WreckingCount = PlayerPrefs.GetInt("WreckingCount");
		grappleCount = PlayerPrefs.GetInt("GrappleCount");
		obstacleCount = PlayerPrefs.GetInt("ObstacleCount");
	}

	private void Update()
	{
		// Distance listeners hear the chassis's travelled distance once the Master scene is there.
		if (distanceListeners.Count > 0 && MasterSceneController.Instance != null && MasterSceneController.Instance.Chassis != null)
		{
			Tell(distanceListeners, MasterSceneController.Instance.Chassis.TravelledDistance);
		}
	}

	/// <summary>
	/// Facebook is initialised whatever the sign-in's outcome; the leaderboard and achievements
	/// only once signed in.
	/// </summary>
	public void Authenticate()
	{
		Social.localUser.Authenticate(OnAuthenticated);
		Singleton<FacebookController>.Instance.Initialize();
	}

	private void OnAuthenticated(bool success)
	{
		if (!success)
		{
			Debug.Log("Could not authenticate.");
			return;
		}

		leaderboard.Initialize();

		foreach (Achievement achievement in achievements)
			achievement.Initialize();
	}

	public void SaveStatistics()
	{
		PlayerPrefs.SetInt("SoulCount", SoulCount);
		PlayerPrefs.SetInt("WreckingCount", WreckingCount);
		PlayerPrefs.SetInt("GrappleCount", GrappleCount);
		PlayerPrefs.SetInt("ObstacleCount", ObstacleCount);
	}

	/// <summary>
	/// A listener may remove itself while it is told (Achievement.Deactivate), so a copy is walked.
	/// </summary>
	private void Tell(List<Achievement> listeners, int count)
	{
		foreach (Achievement listener in listeners.ToArray())
			listener.OnChanged(count);
	}

	public void AddGrappleListener(GrappleAchievement achievement)
	{
		grappleListeners.Add(achievement);
	}

	public void RemoveGrappleListener(GrappleAchievement achievement)
	{
		grappleListeners.Remove(achievement);
	}

	public void AddObstacleListener(ObstacleAchievement achievement)
	{
		obstacleListeners.Add(achievement);
	}

	public void RemoveObstacleListener(ObstacleAchievement achievement)
	{
		obstacleListeners.Remove(achievement);
	}

	public void AddDistanceListener(DistanceAchievement achievement)
	{
		distanceListeners.Add(achievement);
	}

	public void RemoveDistanceListener(DistanceAchievement achievement)
	{
		distanceListeners.Remove(achievement);
	}
}
