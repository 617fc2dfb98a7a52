/// <summary>
/// Shader property names for material colour slots, used when setting or reading colours on
/// materials.
/// </summary>
public static class ShaderColorType
{
	public static readonly string Main = "_Color";

	public static readonly string Specular = "_SpecColor";

	public static readonly string Emission = "_Emission";

	public static readonly string VertexLitBlendedEmission = "_EmisColor";

	public static readonly string Reflection = "_ReflectColor";
}
