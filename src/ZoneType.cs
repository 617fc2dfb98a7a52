public enum ZoneType
{
	CityTop,
	Underground,
	Hell
}
