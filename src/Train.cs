/*
 * Train entity that waits until a quarter of the zone has passed and the floor is straight. It
 * then locks the floor to straight, runs a locomotive across the screen and strings pooled wagons
 * behind it. Wait does the timing. Follow moves the locomotive each camera late update and adds a
 * wagon whenever the rear pivot comes into view. Leaving is set near the zone's end; it stops new
 * wagons and lifts the floor and obstacle locks once the tail passes the right edge. An unforced
 * Release only stops wagons dropping obstacles.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class Train : ZoneEntity
{
	[SerializeField] private Transform wheelRoot;

	private Transform[] wheels;
	private IEnumerator followEnumerator;
	[SerializeField] private Transform entryPivot;
	/// <summary>
	/// Entry pivot of the rearmost car; the next wagon links here, and Follow watches it to decide
	/// when to add a wagon or finish.
	/// </summary>
	private Transform lastPivot;
	[SerializeField] private float speed = 1f;
	[SerializeField] private float wheelSpeed = 1f;


	public float WheelSpeed => wheelSpeed;


	public Pool<TrainWagon, TrainWagonType> Wagons { get; private set; }


	private Camera Camera { get; set; }


	private Renderer Renderer { get; set; }


	private float LeftBound => entryPivot.position.x;


	private float RightBound => Renderer.bounds.max.x;


	private bool Leaving { get; set; }


	public override void Activate()
	{
		base.Activate();

		lastPivot = entryPivot;

		foreach(TrainWagon trainWagon in Wagons.Elements)
			trainWagon.CanDropObstacles = true;

		Leaving = false;

		StartCoroutine("Wait");
	}


	private void AddWagon(TrainWagonType type = TrainWagonType.None)
	{
		if(type == TrainWagonType.None)
			type = (TrainWagonType)Random.Range(1, 3);

		TrainWagon wagon = Wagons.GetRandom(type);

		// Null when no wagon of that type is left; lastPivot stays the same, so Follow retries on
		// the next frame.
		if(wagon != null)
		{
			wagon.Link(lastPivot);
			wagon.Activate();

			lastPivot = wagon.EntryPivot;
		}
	}


	protected override void Awake()
	{
		base.Awake();

		Camera = MainCamera.Camera;
		Renderer = renderer;

		wheels = new Transform[wheelRoot.childCount];

		for(int i = 0; i < wheelRoot.childCount; i++)
			wheels[i] = wheelRoot.GetChild(i);

		Wagons = new Pool<TrainWagon, TrainWagonType>();
	}


	private IEnumerator Follow()
	{
		Camera camera = MainCamera.Camera;

		// Viewport x -0.5 puts the locomotive half a screen left of view, keeping its own y and z.
		Vector3 viewportOrigin = new Vector3(-0.5f, 0f, 0f);
		Vector3 originalPosition = transform.position;

		var worldPosition = camera.ViewportToWorldPoint(viewportOrigin);
		worldPosition.y = originalPosition.y;
		worldPosition.z = originalPosition.z;

		transform.position = worldPosition;

		Vector3 viewportPosition = viewportOrigin;

		Renderer.enabled = true;

		var wagonCounter = 0;

		while(true)
		{
			// The train moves in viewport units, so speed 1 crosses one screen width per second
			// relative to the camera.
			float step = speed * Time.deltaTime;
			viewportPosition.x += step;

			worldPosition = camera.ViewportToWorldPoint(viewportPosition);
			worldPosition.y = originalPosition.y;
			worldPosition.z = originalPosition.z;
			transform.position = worldPosition;

			if(Leaving)
			{
				// Once leaving, no wagons are added; the locks are lifted when the tail pivot
				// passes the right edge.
				if(camera.WorldToViewportPoint(lastPivot.position).x > 1f)
				{
					FloorGenerator.RemoveFloorTypeLock(this);
					FloorGenerator.UnlockPool(PoolType.Obstacle);
				}
			}
			else if(camera.WorldToViewportPoint(lastPivot.position).x > 0f)
			{
				// The tail pivot is inside the view (viewport x above 0), so a wagon is linked
				// behind it, at most one per frame.
				AddWagon();

				wagonCounter++;

				// The horn sounds on every third wagon added by Follow.
				if(wagonCounter % 3 == 0)
					Singleton<SoundManager>.Instance.Play(AudioType.TrainHorn, 1f);
			}

			yield return null;
		}
		
		// ReSharper disable once FunctionNeverReturns
	}


	public override void Release(bool force = false)
	{
		StopAllCoroutines();

		if(force)
		{
			// A forced release stops the Follow late updater, force-releases every wagon, returns
			// the train to the zone-entity pool and pauses the loop sound.
			MainCamera.RemoveLateUpdater(followEnumerator);
			Wagons.ManualReset(true);
			base.Release();

			Singleton<SoundManager>.Instance.Pause(AudioType.TrainLoop);
		}
		else
			foreach(TrainWagon trainWagon in Wagons.Elements)
				trainWagon.CanDropObstacles = false;
	}


	private void Update()
	{
		float angle = wheelSpeed * Time.deltaTime;

		for(int i = 0; i < wheelRoot.childCount; i++)
			wheels[i].Rotate(0f, 0f, angle);
	}


	private IEnumerator Wait()
	{
		Renderer.enabled = false;

		// For example, 40 iterations per zone gives 10, so the train waits until ZoneIterations
		// reaches 11.
		int offset = FloorGenerator.IterationsPerZone / 4;

		yield return StartCoroutine(WaitForOffset(offset));

		while(true)
		{
			if(FloorGenerator.CurrentFloorType == FloorType.Straight)
			{
				FloorGenerator.AddFloorTypeLock(this, FloorType.Straight);

				// Once the floor is held straight, the train waits three more iterations before
				// starting.
				offset = FloorGenerator.ZoneIterations + 3;
				break;
			}
			
			yield return null;
		}

		yield return StartCoroutine(WaitForOffset(offset));

		FloorGenerator.LockPool(PoolType.Obstacle); // Note that the zone is allowed to end while the train is still running, this is only temporary to never drop obstacles on the next zone.
	

		Singleton<SoundManager>.Instance.Play(AudioType.TrainHorn, 1f);
		Singleton<SoundManager>.Instance.Play(AudioType.TrainLoop, 1f);

		AddWagon(TrainWagonType.None);

		followEnumerator = Follow();
		MainCamera.AddLateUpdater(followEnumerator);

		// Leaving starts once ZoneIterations exceeds IterationsPerZone - 10, for example above 30
		// of 40.
		offset = FloorGenerator.IterationsPerZone - 10;

		yield return StartCoroutine(WaitForOffset(offset));
		Leaving = true;
	}


	/// <summary>
	/// Yields each frame until ZoneIterations is strictly greater than offset; Wait resumes right
	/// after because it yields on this coroutine.
	/// </summary>
	private IEnumerator WaitForOffset(int offset)
	{
		while(true)
		{
			if(FloorGenerator.ZoneIterations > offset)
				break;
			
			yield return null;
		}
	}
}
