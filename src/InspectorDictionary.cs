using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A key/value table set in the inspector, one shared instance per closed type. Keys must be
/// unique.
/// </summary>
public class InspectorDictionary<TEntry, TKey, TValue> : Singleton<InspectorDictionary<TEntry, TKey, TValue>> where TEntry : InspectorDictionaryEntry<TKey, TValue>
{
	[SerializeField]
	private List<TEntry> entries;

	private Dictionary<TKey, TValue> values;

	protected override void Awake()
	{
		base.Awake();
		values = new Dictionary<TKey, TValue>();
		foreach (TEntry entry in entries)
		{
			values.Add(entry.Key, entry.Value);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for a key with no entry.
	/// </summary>
	public TValue GetValue(TKey key)
	{
		return values[key];
	}
}
