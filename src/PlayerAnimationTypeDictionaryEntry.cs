/*
 * Closed entry type so the inspector can serialize each animation type's string.
 */
using System;

[Serializable]
public class PlayerAnimationTypeDictionaryEntry : InspectorDictionaryEntry<PlayerAnimationType, string>
{
}
