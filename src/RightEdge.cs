/// <summary>
/// Rerolls the Fall type's minimum iterations to a value from one up to its maximum, inclusive.
/// </summary>
public class RightEdge : FloorSegment
{
	public override void Activate()
	{
		base.Activate();
		FloorType.Fall.GetData().MinimumIterations = UnityEngine.Random.Range(1, FloorType.Fall.GetData().MaximumIterations + 1);
	}
}
