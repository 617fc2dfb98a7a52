using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays each AudioType's sample on a source of its own, kept in the pool of the sample's
/// AudioSourcePoolType. A source's volume is the sample's volume, times the volume asked for,
/// times its pool's volume.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	[SerializeField]
	private float musicFadeDuration = 1.0f;

	private readonly Dictionary<AudioSourcePoolType, Dictionary<AudioType, AudioSource>> pools = new Dictionary<AudioSourcePoolType, Dictionary<AudioType, AudioSource>>();
	private readonly Dictionary<AudioSourcePoolType, float> poolVolumes = new Dictionary<AudioSourcePoolType, float>();
	private readonly Dictionary<AudioType, float> volumes = new Dictionary<AudioType, float>();

	protected override void Awake()
	{
		base.Awake();
		AddPool(AudioSourcePoolType.Music, PlayerPreference.MusicVolume);
		AddPool(AudioSourcePoolType.Effects, PlayerPreference.EffectsVolume);
	}

	/// <summary>
	/// The pool's slider keeps its offset under volumePreference; a volume never set is full.
	/// </summary>
	private void AddPool(AudioSourcePoolType poolType, PlayerPreference volumePreference)
	{
		pools[poolType] = new Dictionary<AudioType, AudioSource>();
		poolVolumes[poolType] = volumePreference.GetFloat();
	}

	/// <summary>
	/// Music starts through LaunchMusic, which DeadMode stops by name; effects start at once.
	/// </summary>
	public void Play(AudioType type, float volume = 1.0f)
	{
		AudioSample sample = type.GetValue();
		AudioSource source = GetSource(type, sample);
		source.clip = sample.Clip;
		source.loop = sample.Loop;
		volumes[type] = sample.Volume * volume;
		source.volume = GetVolume(type, sample.Pool);

		if (sample.Pool == AudioSourcePoolType.Music)
			StartCoroutine("LaunchMusic", type);
		else
			source.Play();
	}

	public void Pause(AudioType type)
	{
		AudioSource source;
		if (pools[type.GetValue().Pool].TryGetValue(type, out source))
			source.Pause();
	}

	/// <summary>
	/// A type never played yet starts playing.
	/// </summary>
	public void Resume(AudioType type)
	{
		AudioSource source;
		if (pools[type.GetValue().Pool].TryGetValue(type, out source))
			source.Play();
		else
			Play(type);
	}

	public void PauseAll(AudioSourcePoolType poolType)
	{
		foreach (AudioSource source in pools[poolType].Values)
			source.Pause();
	}

	public void SetVolume(AudioSourcePoolType poolType, float volume)
	{
		poolVolumes[poolType] = volume;

		foreach (KeyValuePair<AudioType, AudioSource> pair in pools[poolType])
			pair.Value.volume = GetVolume(pair.Key, poolType);
	}

	private AudioSource GetSource(AudioType type, AudioSample sample)
	{
		Dictionary<AudioType, AudioSource> pool = pools[sample.Pool];
		AudioSource source;

		if (!pool.TryGetValue(type, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			pool[type] = source;
		}
		return source;
	}

	private float GetVolume(AudioType type, AudioSourcePoolType poolType)
	{
		return volumes[type] * poolVolumes[poolType];
	}

	/// <summary>
	/// Fades the music in from silence over musicFadeDuration seconds of game time.
	/// </summary>
	private IEnumerator LaunchMusic(AudioType type)
	{
		AudioSource source = pools[AudioSourcePoolType.Music][type];
		source.volume = 0.0f;
		source.Play();

		for (float time = 0.0f; time < musicFadeDuration; time += Time.deltaTime)
		{
			source.volume = GetVolume(type, AudioSourcePoolType.Music) * time / musicFadeDuration;
			yield return null;
		}
		source.volume = GetVolume(type, AudioSourcePoolType.Music);
	}
}
