using System;
using UnityEngine;

[Serializable]
public class FloorTypeDictionaryEntry : IInspectorDictionaryEntry<FloorType, FloorTypeData>
{
	[SerializeField]
	private FloorType key;

	[SerializeField]
	private FloorTypeData value;

	public FloorType Key
	{
		get { return key; }
		set { key = value; }
	}

	public FloorTypeData Value
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
