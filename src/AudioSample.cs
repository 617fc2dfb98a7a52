using System;
using UnityEngine;

/// <summary>
/// What SoundManager plays for an AudioType: the clip, the pool of sources it plays on, whether
/// it loops, and its volume.
/// </summary>
[Serializable]
public class AudioSample
{
	[SerializeField]
	private AudioClip clip;

	[SerializeField]
	private AudioSourcePoolType pool;

	[SerializeField]
	private bool loop;

	[SerializeField]
	private float volume = 1.0f;

	public AudioClip Clip
	{
		get { return clip; }
	}

	public AudioSourcePoolType Pool
	{
		get { return pool; }
	}

	public bool Loop
	{
		get { return loop; }
	}

	public float Volume
	{
		get { return volume; }
	}
}
