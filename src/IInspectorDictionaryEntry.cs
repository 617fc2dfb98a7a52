/// <summary>
/// An entry of an InspectorDictionary. Each closed entry type is its own class so the inspector
/// can serialize it.
/// </summary>
public interface IInspectorDictionaryEntry<TKey, TValue>
{
	TKey Key { get; }

	TValue Value { get; }
}
