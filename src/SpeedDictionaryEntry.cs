using System;
using UnityEngine;

[Serializable]
public class SpeedDictionaryEntry : IInspectorDictionaryEntry<Speed, float>
{
	[SerializeField]
	private Speed key;

	[SerializeField]
	private float value;

	public Speed Key
	{
		get { return key; }
		set { key = value; }
	}

	public float Value
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
