using UnityEngine;

public static class VectorExtension
{
	/// <summary>
	/// Compares x and y only, the plane the game is played in.
	/// </summary>
	public static bool IsWithinCircle(this Vector3 point, Vector3 center, float radius)
	{
		float x = point.x - center.x;
		float y = point.y - center.y;
		return x * x + y * y <= radius * radius;
	}
}
