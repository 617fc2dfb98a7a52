/*
 * Serializable inspector entry that pairs a Speed key with a float value.
 */
using System;

[Serializable]
public class SpeedDictionaryEntry : InspectorDictionaryEntry<Speed, float>
{
}
