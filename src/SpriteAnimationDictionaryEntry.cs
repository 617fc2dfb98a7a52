/*
 * Serializable inspector entry that pairs a SpriteAnimationType with a string value.
 */
using System;

[Serializable]
public class SpriteAnimationDictionaryEntry : InspectorDictionaryEntry<SpriteAnimationType, string>
{
}
