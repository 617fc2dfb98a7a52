/*
 * Full-screen night-vision effect. Start builds a material from the shader and feeds it the
 * vignette and the luminance colour's green channel in all four components. OnRenderImage then
 * blits each frame through that material.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Night Vision")]
[ExecuteInEditMode]
public class NightVisionShader : MonoBehaviour {
	[SerializeField] private Shader shader;
	[SerializeField] private Texture2D vignette;
	[SerializeField] private Color luminance;

	private Material material;

	private void Start() {
		shader = Shader.Find("Image Effects/Night Vision");
		material = new Material(shader);

		material.SetVector("_Luminance", new Vector4(luminance.g, luminance.g, luminance.g, luminance.g));
		material.SetTexture("_VignetteTex", vignette);
	}

	private void OnRenderImage(RenderTexture source, RenderTexture destination) {
		Graphics.Blit(source, destination, material);
	}
}
