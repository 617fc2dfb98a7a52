/// <summary>
/// An element a pool files under each of its keys and takes back through Release.
/// </summary>
public interface IPoolElement<TKey>
{
	TKey[] Keys { get; }

	int MinimumZoneIterations { get; }

	void Release(bool force);
}
