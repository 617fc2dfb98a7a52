/// <summary>
/// Kinds of floor piece, pooled per zone; ManualReset restarts generation at Straight.
/// </summary>
public enum FloorType
{
	Straight,
	Fall,
	TransitionEnd,
	Custom
}
