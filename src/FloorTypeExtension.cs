/*
 * Extension methods that look up a floor type's inspector-configured data and pick the floor type
 * that follows once enough iterations have passed.
 */
using UnityEngine;

public static class FloorTypeExtension
{
	public static FloorTypeData GetData(this FloorType type)
	{
		return Singleton<InspectorDictionary<FloorTypeDictionaryEntry, FloorType, FloorTypeData>>.Instance.GetValue(type);
	}

	public static FloorType GetRandomCandidate(this FloorType type, int iterations)
	{
		FloorTypeData data = type.GetData();
		if (iterations < data.MinimumIterations)
		{
			return type;
		}
		if (iterations >= data.MaximumIterations)
		{
			int index = Random.Range(0, data.TransitionCandidates.Count - 1);
			int currentIndex = data.TransitionCandidates.IndexOf(type);
			if (index == currentIndex)
			{
				index++;
			}
			return data.TransitionCandidates[index];
		}
		// Between the two limits, any candidate may be chosen, including the current type.
		return data.TransitionCandidates.GetRandom(false);
	}
}
