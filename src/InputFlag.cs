public enum InputFlag
{
	Jump,
	Grapple,
	// The left half of the screen: PlayerController hears it as the wrecking-ball press, and the
	// modes throw the grapple instead when a hook is in reach.
	WreckingBall = Grapple,
	Up,
	Down
}
