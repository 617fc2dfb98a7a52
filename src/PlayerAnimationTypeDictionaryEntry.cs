using System;
using UnityEngine;

[Serializable]
public class PlayerAnimationTypeDictionaryEntry : IInspectorDictionaryEntry<PlayerAnimationType, string>
{
	[SerializeField]
	private PlayerAnimationType key;

	[SerializeField]
	private string value;

	public PlayerAnimationType Key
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
