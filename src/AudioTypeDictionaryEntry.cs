using System;

[Serializable]
public class AudioTypeDictionaryEntry : InspectorDictionaryEntry<AudioType, AudioSample>
{
}
