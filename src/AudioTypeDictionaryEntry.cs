using System;
using UnityEngine;

[Serializable]
public class AudioTypeDictionaryEntry : IInspectorDictionaryEntry<AudioType, AudioSample>
{
	[SerializeField]
	private AudioType key;

	[SerializeField]
	private AudioSample value;

	public AudioType Key
	{
		get { return key; }
		set { key = value; }
	}

	public AudioSample Value
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
