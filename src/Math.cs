public static class Math
{
	/// <summary>
	/// True when value lies in [min, max], both ends included.
	/// </summary>
	public static bool Between(float value, float min, float max)
	{
		return value >= min && value <= max;
	}

	/// <summary>
	/// Wraps round instead of stopping at the ends: past max gives min, below min gives max.
	/// </summary>
	public static int RoundClamp(int value, int min, int max)
	{
		if (value > max)
		{
			return min;
		}
		if (value < min)
		{
			return max;
		}
		return value;
	}
}
