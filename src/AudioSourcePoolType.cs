public enum AudioSourcePoolType
{
	Music,
	Effects
}
