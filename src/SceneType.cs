/// <summary>
/// Each name (or its Description) is the level name the engine loads.
/// </summary>
public enum SceneType
{
	None,
	Loading,
	Menu,
	Master
}
