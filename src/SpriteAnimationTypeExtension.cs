/*
 * Maps a SpriteAnimationType to its string through the singleton InspectorDictionary's GetValue.
 */
using UnityEngine;

public static class SpriteAnimationTypeExtension
{
    public static string GetValue(this SpriteAnimationType type)
    {
        return Singleton<InspectorDictionary<SpriteAnimationDictionaryEntry, SpriteAnimationType, string>>.Instance.GetValue(type);
    }
}
