/// <summary>
/// None asks for a random wagon; the values 1 and 2 are the wagon types (Train.AddWagon).
/// </summary>
public enum TrainWagonType
{
	None,
	Wagon1,
	Wagon2
}
