using System;
using UnityEngine;

/// <summary>
/// An entry of an InspectorDictionary. Each closed entry type is its own class so the inspector
/// can serialize it.
/// </summary>
[Serializable]
public class InspectorDictionaryEntry<TKey, TValue>
{
	[SerializeField]
	private TKey key;

	[SerializeField]
	private TValue value;

	public TKey Key
	{
		get { return key; }
		set { key = value; }
	}

	public TValue Value
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
