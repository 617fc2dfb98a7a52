/// <summary>
/// On activation, places a random pooled zone entity at this segment's x, keyed to the current
/// zone's TransitionEnd. It also unlocks the obstacle and power-up pools, unless a power-up is in
/// progress.
/// </summary>
public class TransitionEnd : FloorSegment
{
	public override void Activate()
	{
		base.Activate();
		ZoneEntity entity = TrackManager.ZoneEntityPool.GetRandom(CurrentKey);
		if (entity != null)
		{
			entity.Transform.SetX(base.Transform.position.x);
			entity.CurrentKey = new ZoneFloorPair(TrackManager.CurrentZone, FloorType.TransitionEnd);
			entity.Activate();
		}
		if (!PlayerFlags.PowerUpOngoing)
		{
			FloorGenerator.UnlockPool(PoolType.Obstacle);
			FloorGenerator.UnlockPool(PoolType.Powerup);
		}
	}
}
