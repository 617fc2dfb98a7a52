/*
 * Maps a PlayerAnimationType to its string through the singleton InspectorDictionary's GetValue.
 */
using UnityEngine;

public static class PlayerAnimationTypeExtension
{
    public static string GetName(this PlayerAnimationType type)
    {
        return Singleton<InspectorDictionary<PlayerAnimationTypeDictionaryEntry, PlayerAnimationType, string>>.Instance.GetValue(type);
    }
}
