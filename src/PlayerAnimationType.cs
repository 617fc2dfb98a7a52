/// <summary>
/// Player animations, each mapped to a string by PlayerAnimationTypeDictionaryEntry.
/// </summary>
public enum PlayerAnimationType
{
	Ride,
	Jump,
	Land,
	Glide,
	WallJump,
	JumpFat,
	GlideFat,
	WreckingToJump,
	WreckingBall,
	AnimationCrash,
	Dead_Thread,
	Sink,
	MonoWheel
}
