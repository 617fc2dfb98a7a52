/*
 * Registers with the track's zone-entity pool on Awake and on every release, keyed by each allowed
 * zone paired with the TransitionEnd floor type. ZoneFloorPair is the value-type key that combines
 * a zone and a floor type.
 */
using UnityEngine;

public class ZoneEntity : TrackElement
{
	protected override void Awake()
	{
		base.Awake();

		if(AddToPool)
			TrackManager.ZoneEntityPool.Add(this);
	}


	protected override void InitializePoolKeys()
	{
		// One key per allowed zone, so an entity allowed in two zones is listed under two keys.
		Keys = new ZoneFloorPair[AllowedZones.Length];

		for(int i = 0; i < AllowedZones.Length; i++)
			Keys[i] = new ZoneFloorPair(AllowedZones[i], FloorType.TransitionEnd);
	}


	public override void Release(bool force = false)
	{
		base.Release(force);
		TrackManager.ZoneEntityPool.Add(this);
	}
}

public struct ZoneFloorPair
{
	public ZoneType zoneType;
	public FloorType floorType;


	public ZoneFloorPair(ZoneType zoneType, FloorType floorType)
	{
		this.zoneType = zoneType;
		this.floorType = floorType;
	}


	public override string ToString()
	{
		return "[" + zoneType + ", " + floorType + "]";
	}
}
