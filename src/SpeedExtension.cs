/*
 * Converts a Speed value to its float by lookup in the InspectorDictionary singleton.
 */
using UnityEngine;

public static class SpeedExtension
{
	public static float GetSpeed(this Speed speed)
	{
		return Singleton<InspectorDictionary<SpeedDictionaryEntry, Speed, float>>.Instance.GetValue(speed);
	}
}
