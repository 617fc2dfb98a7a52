/// <summary>
/// Every third activation, counting SegmentIterations plus two, and only when no scripted sequence
/// runs, takes a pooled fall helper keyed by CurrentKey, puts it at this segment's x and records it
/// in FloorEntities.
/// </summary>
public class FallSegment : FloorSegment
{
	public override void Activate()
	{
		base.Activate();
		int segmentIterations = FloorGenerator.SegmentIterations + 2;
		if (FloorGenerator.ScriptedSequence == null && segmentIterations % 3 == 0)
		{
			FallHelper fallHelper = TrackManager.FallHelperPool.GetRandom(CurrentKey);
			if (fallHelper != null)
			{
				fallHelper.Activate();
				fallHelper.transform.SetX(base.transform.position.x);
				FloorEntities.Add(fallHelper);
			}
		}
	}
}
