/// <summary>
/// An object that acts when something calls Trigger on it.
/// </summary>
public interface ITriggerable
{
	void Trigger();
}
