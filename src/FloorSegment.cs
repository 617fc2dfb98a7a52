using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floor piece laid by the FloorGenerator. It carries a TrackSegment, whose pivots join it to the
/// piece before, and whose targets work while the chassis is on it; its floor entities and
/// hookable zones are released with it.
/// </summary>
public class FloorSegment : TrackElement
{
	[SerializeField] private FloorType floorType;

	private HookableZone[] hookableZones;
	private bool selected;


	public TrackSegment TrackSegment { get; private set; }


	public List<FloorEntity> FloorEntities { get; private set; } // Entities standing on this piece, released with it.


	public float LeftBound => TrackSegment.GetEntryPivot().x;


	public float RightBound => TrackSegment.GetRightBound();


	/// <summary>
	/// Selecting turns the segment's targets on and sets its camera flags; the generator selects
	/// the piece the chassis is on.
	/// </summary>
	public bool Selected
	{
		get { return selected; }
		set
		{
			if(value == selected)
				return;

			selected = value;

			if(selected)
				TrackSegment.OnSegmentSelected();
			else
				TrackSegment.OnSegmentDeselected();
		}
	}


	/// <summary>
	/// Takes the piece's hookable zones from their pool, so the grapple can reach them while the
	/// piece is laid.
	/// </summary>
	public override void Activate()
	{
		base.Activate();

		foreach(HookableZone zone in hookableZones)
		{
			TrackManager.HookablePool.Get(zone);
			zone.gameObject.SetActive(true);
			zone.Activate();
		}
	}


	protected override void Awake()
	{
		base.Awake();

		FloorEntities = new List<FloorEntity>();
		TrackSegment = GetComponentInChildren<TrackSegment>();
		// The zones may already have left for their pool, which deactivates them.
		hookableZones = GetComponentsInChildren<HookableZone>(true);

		if(AddToPool)
			TrackManager.FloorPool.Add(this);
	}


	protected override void InitializePoolKeys()
	{
		Keys = new ZoneFloorPair[AllowedZones.Length];

		for(int i = 0; i < AllowedZones.Length; i++)
			Keys[i] = new ZoneFloorPair(AllowedZones[i], floorType);
	}


	/// <summary>
	/// Deselects the segment, releases the entities and hookable zones on it and returns the piece
	/// to the floor pool. force is passed on to the entities.
	/// </summary>
	public override void Release(bool force = false)
	{
		base.Release(force);

		// A piece waiting in the pool is inactive and holds nothing.
		if(gameObject.activeSelf)
		{
			Selected = false;

			foreach(FloorEntity floorEntity in FloorEntities)
				floorEntity.Release(force);

			FloorEntities.Clear();

			foreach(HookableZone zone in hookableZones)
				zone.Release(force);
		}

		TrackManager.FloorPool.Add(this);
	}


	protected override void Start()
	{
		base.Start();

		foreach(HookableZone zone in hookableZones)
			TrackSegment.Register(zone);
	}
}
