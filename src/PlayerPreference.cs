/// <summary>
/// Each name is the PlayerPrefs key.
/// </summary>
public enum PlayerPreference
{
	SkinItemId,
	ShowTutorial,
	SwappedControls,
	MusicVolume,
	EffectsVolume
}
