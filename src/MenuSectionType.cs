/// <summary>
/// None is Home: activating a menu with None opens its default section.
/// </summary>
public enum MenuSectionType
{
	None,
	Home = None,
	Store,
	Settings,
	StoreCurrency,
	StoreMultiplier,
	StoreSkins
}
