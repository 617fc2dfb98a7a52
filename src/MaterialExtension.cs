using UnityEngine;

public static class MaterialExtension
{
	/// <summary>
	/// Sets the alpha of the main color, 0 transparent to 1 opaque.
	/// </summary>
	public static void SetOpacity(this Material material, float opacity)
	{
		Color color = material.color;
		color.a = opacity;
		material.color = color;
	}
}
