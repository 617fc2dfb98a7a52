/// <summary>
/// An object that one call puts back into its starting state.
/// </summary>
public interface IResettable
{
	void ManualReset();
}
