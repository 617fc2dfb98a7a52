/// <summary>
/// Key type for SpeedDictionaryEntry, which pairs each Speed with a float.
/// </summary>
public enum Speed
{
}
