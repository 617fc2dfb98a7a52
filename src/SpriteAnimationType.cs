/// <summary>
/// Key type for SpriteAnimationDictionaryEntry, which pairs each with a string.
/// </summary>
public enum SpriteAnimationType
{
	None,
	Laughing,
	Dying,
	Falling,
	Impact
}
