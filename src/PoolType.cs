/// <summary>
/// Four pool kinds, Obstacle to Decoration, holding the values 0 to 3.
/// </summary>
public enum PoolType
{
	Obstacle,
	Powerup,
	SoulCluster,
	Decoration
}
