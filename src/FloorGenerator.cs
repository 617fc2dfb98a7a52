using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays floor pieces end to end ahead of the main camera, by current zone and floor type, fills
/// them with floor entities and releases them once the camera has left them behind. Ends the run
/// when the chassis falls out of the play area into a gap.
/// </summary>
public class FloorGenerator : MonoBehaviour
{
	[SerializeField] private int iterationsPerZone = 40;
	[SerializeField] private ScriptedSequence tutorialSequence;

	// A piece's entity comes from one of these, picked at random.
	private static readonly PoolType[] entityPools = { PoolType.Obstacle, PoolType.Powerup, PoolType.SoulCluster, PoolType.Decoration };

	private readonly List<FloorSegment> segments = new List<FloorSegment>(); // Laid pieces, left to right.
	private readonly HashSet<PoolType> lockedPools = new HashSet<PoolType>();
	private readonly List<KeyValuePair<TrackElement, FloorType>> floorTypeLocks = new List<KeyValuePair<TrackElement, FloorType>>();
	private FloorSegment selectedSegment;
	private bool running;

	private TrackManager trackManager;
	private MainCamera mainCamera;
	private Chassis chassis;
	private PlayerController playerController;


	public int IterationsPerZone => iterationsPerZone;


	public int SegmentIterations { get; private set; } // Pieces laid in a row of the current floor type.


	public int ZoneIterations { get; set; } // Pieces laid in the current zone; SetRandomZone sets it back to 0.


	public int ZoneTransitions { get; set; }


	public FloorType CurrentFloorType { get; private set; }


	public ScriptedSequence ScriptedSequence { get; set; } // While set, its segments dictate the pieces.


	/// <summary>
	/// Holds the floor type until the owner removes its lock; the latest lock wins.
	/// </summary>
	public void AddFloorTypeLock(TrackElement owner, FloorType type)
	{
		RemoveFloorTypeLock(owner);
		floorTypeLocks.Add(new KeyValuePair<TrackElement, FloorType>(owner, type));
	}


	public void RemoveFloorTypeLock(TrackElement owner)
	{
		floorTypeLocks.RemoveAll(floorTypeLock => floorTypeLock.Key == owner);
	}


	/// <summary>
	/// A lock is on or off: locking twice and unlocking once leaves the pool unlocked.
	/// </summary>
	public void LockPool(params PoolType[] types)
	{
		foreach(PoolType type in types)
			lockedPools.Add(type);
	}


	public void UnlockPool(params PoolType[] types)
	{
		foreach(PoolType type in types)
			lockedPools.Remove(type);
	}


	/// <summary>
	/// Forgets the laid pieces, which TrackManager has just released through its pools, and every
	/// count and lock.
	/// </summary>
	public void ManualReset()
	{
		running = false;
		segments.Clear();
		selectedSegment = null;
		lockedPools.Clear();
		floorTypeLocks.Clear();
		ScriptedSequence = null;
		CurrentFloorType = FloorType.Straight;
		SegmentIterations = ZoneIterations = ZoneTransitions = 0;
	}


	/// <summary>
	/// Starts laying from the chassis, with the tutorial track first while the player wants it: on
	/// until turned off, as the settings' checkbox starts.
	/// </summary>
	public void Resume()
	{
		trackManager = MasterSceneController.Instance.TrackManager;
		mainCamera = MasterSceneController.Instance.MainCamera;
		chassis = MasterSceneController.Instance.Chassis;
		playerController = MasterSceneController.Instance.PlayerController;

		if(!PlayerPreference.ShowTutorial.IsSet() || PlayerPreference.ShowTutorial.GetBool())
		{
			ScriptedSequence = tutorialSequence;
			tutorialSequence.ManualReset();
		}

		running = true;
		Generate();
	}


	public void Stop()
	{
		running = false;
	}


	private void Update()
	{
		if(!running)
			return;

		Generate();
		SelectSegment();

		// Below the bottom of the view, over the laid track, the chassis has fallen into a gap.
		Vector3 position = chassis.Transform.position;

		if(!PlayerFlags.Dead && segments.Count > 0 && position.x > segments[0].LeftBound &&
		   position.y < mainCamera.Transform.position.y - mainCamera.Radius.y)
			playerController.DieFalling();
	}


	/// <summary>
	/// Releases the pieces left of the view, then lays pieces until a screen's width of track lies
	/// beyond its right edge.
	/// </summary>
	private void Generate()
	{
		while(segments.Count > 0 && segments[0].RightBound < mainCamera.LeftBound)
		{
			if(segments[0] == selectedSegment)
				selectedSegment = null;

			segments[0].Release();
			segments.RemoveAt(0);
		}

		while(segments.Count == 0 || segments[segments.Count - 1].RightBound < mainCamera.RightBound + 2f * mainCamera.Radius.x)
		{
			if(!LayNext())
				break;
		}
	}


	/// <summary>
	/// Lays the next piece: the scripted one, else the zone transition once the zone has had its
	/// pieces, else one of the next floor type. Returns false when the pool has no piece for it.
	/// </summary>
	private bool LayNext()
	{
		ZoneType zone = trackManager.CurrentZone;

		if(ScriptedSequence != null)
		{
			ScriptedSegment scriptedSegment = ScriptedSequence.GetNextSegment();

			if(scriptedSegment == null)
			{
				ScriptedSequence = null;
			}
			else
			{
				ZoneFloorPair scriptedKey = new ZoneFloorPair(zone, scriptedSegment.RealFloorType);
				FloorSegment scriptedPiece = trackManager.FloorPool.GetRandom(scriptedKey);

				if(scriptedPiece == null)
					return false;

				Count(scriptedSegment.RealFloorType);
				Lay(scriptedPiece, scriptedKey);
				Fill(scriptedPiece, new ZoneFloorPair(zone, scriptedSegment.KeyFloorType), scriptedSegment.FloorEntityType);
				return true;
			}
		}

		if(ZoneIterations >= iterationsPerZone && LayTransition())
			return true;

		FloorType floorType = floorTypeLocks.Count > 0 ? floorTypeLocks[floorTypeLocks.Count - 1].Value : CurrentFloorType.GetRandomCandidate(SegmentIterations);
		ZoneFloorPair key = new ZoneFloorPair(zone, floorType);
		FloorSegment piece = trackManager.FloorPool.GetRandom(key);

		if(piece == null)
			return false;

		Count(floorType);
		Lay(piece, key);
		Fill(piece, key, entityPools[Random.Range(0, entityPools.Length)]);
		return true;
	}


	/// <summary>
	/// TransitionMiddle picks the next zone as it is activated; the TransitionEnd after it is drawn
	/// from that zone.
	/// </summary>
	private bool LayTransition()
	{
		FloorSegment middle = trackManager.FloorPool.GetSpecific<TransitionMiddle>();

		if(middle == null)
			return false;

		Lay(middle, new ZoneFloorPair(trackManager.CurrentZone, FloorType.TransitionEnd));

		// CurrentZone is now the zone the middle piece picked.
		ZoneFloorPair key = new ZoneFloorPair(trackManager.CurrentZone, FloorType.TransitionEnd);
		FloorSegment end = trackManager.FloorPool.GetRandom(key);

		if(end != null)
		{
			ZoneIterations++;
			Lay(end, key);
		}

		return true;
	}


	private void Count(FloorType floorType)
	{
		if(floorType != CurrentFloorType)
		{
			CurrentFloorType = floorType;
			SegmentIterations = 0;
		}

		SegmentIterations++;
		ZoneIterations++;
	}


	/// <summary>
	/// Joins the piece to the last one by their pivots (the first one starts at the chassis) and
	/// activates it.
	/// </summary>
	private void Lay(FloorSegment piece, ZoneFloorPair key)
	{
		if(segments.Count > 0)
		{
			piece.TrackSegment.MoveAfter(segments[segments.Count - 1].TrackSegment);
		}
		else
		{
			piece.Transform.SetX(piece.Transform.position.x + chassis.Transform.position.x - piece.LeftBound);
			piece.TrackSegment.ManualReset();
		}

		segments.Add(piece);
		piece.CurrentKey = key;
		piece.Activate();
	}


	/// <summary>
	/// Places an entity from the given pool, unless it is locked, and a text target, each drawn by
	/// the key, at the piece.
	/// </summary>
	private void Fill(FloorSegment piece, ZoneFloorPair key, PoolType poolType)
	{
		if(!lockedPools.Contains(poolType))
		{
			switch(poolType)
			{
				case PoolType.Obstacle: Place(piece, key, trackManager.ObstaclePool.GetRandom(key)); break;
				case PoolType.Powerup: Place(piece, key, trackManager.PowerUpPool.GetRandom(key)); break;
				case PoolType.SoulCluster: Place(piece, key, trackManager.SoulClusterPool.GetRandom(key)); break;
				case PoolType.Decoration: Place(piece, key, trackManager.DecorationPool.GetRandom(key)); break;
			}
		}

		Place(piece, key, trackManager.TextTargetPool.GetRandom(key));
	}


	private void Place(FloorSegment piece, ZoneFloorPair key, FloorEntity entity)
	{
		if(entity == null)
			return;

		entity.Transform.SetX(piece.Transform.position.x);
		entity.CurrentKey = key;
		entity.Activate();
		piece.FloorEntities.Add(entity);
	}


	/// <summary>
	/// Selects the piece the chassis is on and deselects the one it left.
	/// </summary>
	private void SelectSegment()
	{
		float x = chassis.Transform.position.x;
		FloorSegment current = null;

		foreach(FloorSegment segment in segments)
			if(segment.LeftBound <= x)
				current = segment;

		if(current == selectedSegment)
			return;

		if(selectedSegment != null)
			selectedSegment.Selected = false;

		if(current != null)
			current.Selected = true;

		selectedSegment = current;
	}
}
