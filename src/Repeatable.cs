using UnityEngine;


/// <summary>
/// Used to create a Mesh/Texture that is repeated.
/// Useful for unscaling unity plane, make it repeat texture without actual scaling.
/// Optimal for square textures and square variants
/// </summary>
public class Repeatable : MonoBehaviour {
	[SerializeField]
	private Vector2 customTiling = Vector2.zero;

	private void Awake() {
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		if(mf == null) {
			Debug.LogError("Repeatable script is not applicable to objects without a Meshfilter: " + this);
			return;
		}

		// Reading mf.mesh gives this object its own mesh instance, so rewriting its UVs leaves
		// other objects sharing the asset untouched.
		Mesh mesh = mf.mesh;
		Vector2[] uvs = mesh.uv;
		Vector2[] newUvs = new Vector2[uvs.Length];
		int i = 0;
		Vector2 scaleCorrection;
		// A zero customTiling means tile by world scale; for example lossyScale (4, 2) with
		// texture scale (1, 1) divides into UVs multiplied by 4 and 2.
		if(customTiling == Vector2.zero) {
			scaleCorrection = new Vector2(1f / Mathf.Abs(transform.lossyScale.x), 1f / Mathf.Abs(transform.lossyScale.y));
		} else {
			scaleCorrection = new Vector2(1f / Mathf.Abs(customTiling.x), 1f / Mathf.Abs(customTiling.y));
		}
		// Folding in the material's texture scale keeps any tiling already set on the material.
		scaleCorrection = Vector2.Scale(scaleCorrection, renderer.material.mainTextureScale);
		for(; i < newUvs.Length; i++) {
			newUvs[i] = new Vector2(uvs[i].x / scaleCorrection.x, uvs[i].y / scaleCorrection.y);
		}
		mesh.uv = newUvs;
	}
}
