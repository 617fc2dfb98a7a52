/*
 * Closed entry type so the inspector can serialize rows mapping FloorType to FloorTypeData.
 */
using System;

[Serializable]
public class FloorTypeDictionaryEntry : InspectorDictionaryEntry<FloorType, FloorTypeData>
{
}
