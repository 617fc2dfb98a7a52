/*
 * When activated, this segment resets the zone entity pool and picks a random zone. It then waits
 * until the main camera's x passes its own x before applying that zone. Release cancels the wait,
 * so a recycled segment applies nothing.
 */
using UnityEngine;

public class TransitionMiddle : FloorSegment
{
	private Transform mainCamera;

	private ParallaxManager parallaxManager;

	private Chassis chassis;

	[SerializeField]
	private NightVision nightVision;

	public override void Activate()
	{
		base.Activate();
		TrackManager.ZoneEntityPool.ManualReset(false, false);
		TrackManager.SetRandomZone();
		// The wait is restarted rather than stacked, so a reactivated segment applies the zone
		// only once.
		StopCoroutine("WaitForCamera");
		StartCoroutine("WaitForCamera");
	}

	protected override void Awake()
	{
		base.Awake();
		mainCamera = MasterSceneController.Instance.MainCamera.transform;
		parallaxManager = MasterSceneController.Instance.ParallaxManager;
	}

	public override void Release(bool force = false)
	{
		base.Release(force);
		StopCoroutine("WaitForCamera");
	}

	protected override void Start()
	{
		base.Start();
		chassis = MasterSceneController.Instance.Chassis;
	}

	private System.Collections.IEnumerator WaitForCamera()
	{
		while (true)
		{
			if (mainCamera.position.x > Transform.position.x)
			{
				TrackManager.ApplyCurrentZone();
				yield break;
			}
			yield return null;
		}
	}
}
