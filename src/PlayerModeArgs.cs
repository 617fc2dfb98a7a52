/// <summary>
/// Empty base for extra data passed to a mode when it is enabled.
/// </summary>
public abstract class PlayerModeArgs
{
}
