using UnityEngine;

/// <summary>
/// Animates teh material of a gameObject in left to right, down tp top order,
/// The sprite sheet given should be a set of squares
/// with maximum dimention same as the mesh set for the gameObject
/// </summary>
public class MaterialAnimator : MonoBehaviour {
	[SerializeField] private Material material;
	private Material sharedMaterial;
	
	[SerializeField] private Vector2 tileSize;
	[SerializeField] private int tileCount = 1;
	
	[SerializeField] private float delay = 0.15f;
	/// <summary>
	/// float.MinValue makes the first Update advance to tile 1 at once.
	/// </summary>
	private float lastUpdate = float.MinValue;
	
	private Vector2 relativeTileSize;
	private Vector2 gridSize;
	
	private int currentTile;
	
	void Awake() {
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer == null) {
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		
		// Offsets are written to the shared material, so every renderer using it animates
		// together.
		sharedMaterial = meshRenderer.sharedMaterial = material;
		
		Texture texture = material.mainTexture;
		// Example: 64x64 tiles on a 256x128 texture give (0.25, 0.5).
		relativeTileSize = new Vector2(tileSize.x / texture.width, tileSize.y / texture.height);
		sharedMaterial.mainTextureScale = relativeTileSize;
		sharedMaterial.mainTextureOffset = new Vector2(0, 1 - relativeTileSize.y);
		
		gridSize = new Vector2((int)(texture.width / tileSize.x), (int)(texture.height / tileSize.y));
	}
	
	void Update() {
		if (Time.time - lastUpdate > delay) {
			lastUpdate = Time.time;
			currentTile = Math.RoundClamp(currentTile + 1, 0, tileCount - 1);
			
			// Row 0 is the top row. With gridSize.x 4, tile 5 gives offset (0.25, 0).
			sharedMaterial.mainTextureOffset = new Vector2(currentTile % gridSize.x * relativeTileSize.x, 1 - ((int)(currentTile / gridSize.x) + 1) * relativeTileSize.y);
		}
	}
}
