using UnityEngine;

/// <summary>
/// Track element that stands on a floor piece; keyed by each allowed zone and each floor type it
/// may stand on. Subclasses join and rejoin their own pool.
/// </summary>
public class FloorEntity : TrackElement
{
	[SerializeField] private FloorType[] allowedFloorTypes;


	public bool CanDrop { get; set; } // Read by obstacles that drop, such as those carried by train wagons.


	protected override void InitializePoolKeys()
	{
		Keys = new ZoneFloorPair[AllowedZones.Length * allowedFloorTypes.Length];

		for(int i = 0; i < AllowedZones.Length; i++)
			for(int j = 0; j < allowedFloorTypes.Length; j++)
				Keys[i * allowedFloorTypes.Length + j] = new ZoneFloorPair(AllowedZones[i], allowedFloorTypes[j]);
	}
}
