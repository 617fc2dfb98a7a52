/// <summary>
/// Each value is a Press... handler of the menus (the menu sends "Press" + name); Index is the
/// index toggle button.
/// </summary>
public enum ButtonType
{
	Back,
	CloseNotifications,
	PlayTutorial,
	Settings,
	StoreButton,
	StoreCurrency,
	StoreEquip,
	StoreMultiplier,
	StoreSkins,
	StoreUnequip,
	SwapControls,
	Menu,
	Ride,
	Store,
	Resume,
	ShareOnFacebook,
	ShareReplay,
	Index
}
