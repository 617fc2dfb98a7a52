/// <summary>
/// None and NullAudioType both mean no sound.
/// </summary>
public enum AudioType
{
	None,
	NullAudioType,
	Game,
	Menu,
	GameOver,
	IndexOpen,
	IndexClose,
	Jump,
	DoubleJump,
	BikeStart,
	BikeLanding,
	WreckingBallOn,
	GrappleHit,
	PowerUp,
	Soul,
	Explosion,
	GarageOpen,
	TrainHorn,
	TrainLoop,
	BossDead,
	AngelShieldFalling,
	AngelShieldImpact,
	DevilLaugh03,
	BarrelSingleHit,
	BarrelWallHit,
	AsteroidFalling,
	AsteroidImpact
}
