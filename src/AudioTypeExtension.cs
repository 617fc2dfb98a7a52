/// <summary>
/// Looks up the sample for an audio type in the shared inspector dictionary singleton.
/// </summary>
public static class AudioTypeExtension
{
	public static AudioSample GetValue(this AudioType type)
	{
		return Singleton<InspectorDictionary<AudioTypeDictionaryEntry, AudioType, AudioSample>>.Instance.GetValue(type);
	}
}
