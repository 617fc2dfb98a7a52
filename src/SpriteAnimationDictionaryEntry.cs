using System;
using UnityEngine;

[Serializable]
public class SpriteAnimationDictionaryEntry : IInspectorDictionaryEntry<SpriteAnimationType, string>
{
	[SerializeField]
	private SpriteAnimationType key;

	[SerializeField]
	private string value;

	public SpriteAnimationType Key
	{
		get { return key; }
		set { key = value; }
	}

	public string Value
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
