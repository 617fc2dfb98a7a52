public class TransitionEnd : FloorSegment
{
	public override void Activate()
	{
		base.Activate();
		ZoneEntity random = TrackManager.ZoneEntityPool.GetRandom(CurrentKey);
		if (random != null)
		{
			random.Transform.SetX(base.Transform.position.x);
			random.CurrentKey = new ZoneFloorPair(TrackManager.CurrentZone, FloorType.TransitionEnd);
			random.Activate();
		}
		// Obstacle and power-up pools are left locked while a power-up is in progress.
		if (!PlayerFlags.PowerUpOngoing)
		{
			FloorGenerator.UnlockPool(PoolType.Obstacle);
			FloorGenerator.UnlockPool(PoolType.Powerup);
		}
	}
}
