/*
 * A pooled train car keyed by its wagon type. It links behind the previous car, may carry an
 * underground obstacle, and drops it while crossing the screen. Activate takes an obstacle from
 * the track's obstacle pool when dropping is allowed and registers DropObstacle as a camera late
 * updater. That routine opens the gate once it passes 20% of the viewport and drops the obstacle
 * when the drop pivot leaves the right edge. It releases the wagon when its entry pivot also
 * leaves. Release frees carried entities, moves the gate back and returns the wagon to the train's
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrainWagon : MonoBehaviour, IPoolElement<TrainWagonType>
{
	[SerializeField] private Train train;
	[SerializeField] private Transform[] wheels;
	[SerializeField] private TrainWagonType type;
	[SerializeField] private Transform entryPivot;
	[SerializeField] private Transform exitPivot;
	[SerializeField] private Transform gate;
	[SerializeField] private Transform obstaclePivot;
	[SerializeField] private Transform dropPivot;


	private List<FloorEntity> floorEntities;

	private MainCamera mainCamera;
	private TrackManager trackManager;

	private IEnumerator dropObstacleEnumerator;
	private IEnumerator slideGateEnumerator;

	private bool canDropObstacles;


	public Transform EntryPivot => entryPivot;


	public TrainWagonType[] Keys { get; private set; }


	public TrainWagonType CurrentKey { get; set; }


	/// <summary>
	/// The setter pushes the value to every carried entity, so a train release also stops obstacles
	/// that are already loaded.
	/// </summary>
	public bool CanDropObstacles
	{
		get
		{
			return canDropObstacles;
		}
		set
		{
			canDropObstacles = value;

			foreach(FloorEntity floorEntity in floorEntities)
				floorEntity.CanDrop = value;
		}
	}


	public Transform Transform { get; private set; }


	public int MinimumZoneIterations { get; private set; }


	public void Activate()
	{
		Obstacle obstacle = null;

		if(CanDropObstacles)
		{
			obstacle = trackManager.ObstaclePool.GetRandom(new ZoneFloorPair(ZoneType.Underground, FloorType.Custom));

			if(obstacle != null)
			{
				obstacle.Transform.parent = obstaclePivot;
				obstacle.Transform.localPosition = Vector3.zero;

				obstacle.Activate();

				floorEntities.Add(obstacle);
			}
		}

		dropObstacleEnumerator = DropObstacle(obstacle);
		mainCamera.AddLateUpdater(dropObstacleEnumerator);
	}


	private void Awake()
	{
		Transform = transform;
		// A single key, so the wagon sits only in its own type's list in the train's pool.
		Keys = new[] { type };
		MinimumZoneIterations = 0;

		floorEntities = new List<FloorEntity>();

		// Relies on Train.Awake having already created Wagons.
		train.Wagons.Add(this);

		mainCamera = MasterSceneController.Instance.MainCamera;
		trackManager = MasterSceneController.Instance.TrackManager;
	}


	private IEnumerator DropObstacle(Obstacle obstacle = null)
	{
		Camera camera = mainCamera.Camera;

		if(obstacle != null)
		{
			if(gate != null)
			{
				while(true)
				{
					// The gate opens once it is past 20% of the viewport width.
					if(camera.WorldToViewportPoint(gate.position).x > 0.2f)
						break;

					yield return null;
				}

				slideGateEnumerator = SlideGate();
				mainCamera.AddLateUpdater(slideGateEnumerator);
			}

			while(true)
			{
				if(camera.WorldToViewportPoint(dropPivot.position).x > 1f)
				{
					obstacle.Drop();
					break;
				}

				yield return null;
			}
		}

		while(true)
		{
			if(camera.WorldToViewportPoint(EntryPivot.position).x > 1f)
			{
				Release();
				break;
			}

			yield return null;
		}
	}


	public void Link(Transform entryPivot)
	{
		// Shifts the wagon along x so its exit pivot lands on the given pivot. For example, an
		// exit at 12 and a target at 5 move the wagon 7 units left.
		Transform.SetX(Transform.position.x - (exitPivot.position.x - entryPivot.position.x));
	}


	public void Release(bool force = false)
	{
		foreach(FloorEntity floorEntity in floorEntities)
			floorEntity.Release(force);
		
		floorEntities.Clear();

		if(gate != null)
			gate.SetLocalX(-20f);

		train.Wagons.Add(this);
	}


	/// <summary>
	/// Slides the gate 220 units right over one second; Vector3.Lerp clamps, so it ends exactly at
	/// the destination.
	/// </summary>
	private IEnumerator SlideGate()
	{
		Vector3 origin = gate.localPosition;

		Vector3 destination = origin;
		destination.x += 220f;

		float elapsed = 0f;

		Singleton<SoundManager>.Instance.Play(AudioType.GarageOpen, 1f);

		do
		{
			elapsed += Time.deltaTime;

			gate.localPosition = Vector3.Lerp(origin, destination, elapsed);

			yield return null;
		}
		while(elapsed < 1f);

	}


	private void Update()
	{
		float angle = train.WheelSpeed * Time.deltaTime;

		for(int i = 0; i < wheels.Length; i++)
			wheels[i].Rotate(0f, 0f, angle);
	}
}
