/// <summary>
/// Each name plus "Mode" is a component on the player, indexed by value from 0.
/// </summary>
public enum PlayerModeType
{
	Riding,
	Swinging,
	WreckingBall,
	Dead
}
