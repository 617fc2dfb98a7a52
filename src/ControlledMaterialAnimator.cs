using System.Collections;
using UnityEngine;

/// <summary>
/// Material animator that doesn't require update to be called directly in the MonoBehaviour to work
/// </summary>
public class ControlledMaterialAnimator : MonoBehaviour {

    [SerializeField]
    private Material material; // Target material

    private Material sharedMaterial; // Shared instance, used so multiple renderers can use one instance rather than having a material for each

    [SerializeField]
    private Vector2 tileSize; // Animation tile ie. one frame

    private Vector2 gridSize; // Resolution of the texture in tiles

    private Vector2 relativeTileSize;

    [SerializeField]
    private int tileCount = 1; // Number of tiles

    private float lastUpdate = float.MinValue; // Last time animation continued/initialized

    [SerializeField]
    private float delay = 0.15f; // Delay between animations in seconds

    private int currentTile; // Position in animation sheet

    void Awake() {
        MeshRenderer renderer = GetComponent<MeshRenderer>();
        renderer.sharedMaterial = material;
        sharedMaterial = material;

        Texture tex = material.mainTexture;
        relativeTileSize = new Vector2(tileSize.x / tex.width, tileSize.y / tex.height);

        sharedMaterial.mainTextureScale = relativeTileSize; // Set scale

        // Default animation to first frame ( top left corner )
        sharedMaterial.mainTextureOffset = new Vector2(0, 1 - relativeTileSize.y);

        // Only whole tiles count: a 512x256 texture with 128x128 tiles gives a 4x2 grid and
        // relativeTileSize (0.25, 0.5).
        gridSize = new Vector2((int)(tex.width / tileSize.x), (int)(tex.height / tileSize.y));
    }

    // Begin animation coroutine
    public void Play(Color color) {
        // Plays first: a splash built hidden wakes as it is shown, and its Awake sets the shared
        // material. Tints every renderer sharing this material.
        Play();
        sharedMaterial.color = color;
    }
    
    public void Play() {
        gameObject.SetActive(true);
        // Stopping first makes a repeat Play restart at tile 0 rather than run two loops.
        StopCoroutine("Animate");
        // SetActive(true) does not activate inactive parents, and a coroutine cannot start on an
        // object still inactive in the hierarchy.
        if(gameObject.activeInHierarchy) {
            StartCoroutine("Animate");
        }
    }

    // Overall animation
    IEnumerator Animate() {
        // Tile 0 shows at once, so no tile of a last run is seen first.
        lastUpdate = float.MinValue;
        currentTile = 0;

        while(true) {
            if(Time.time - lastUpdate > delay) {
                // Rows count down from the top. With 4 columns and height 0.25, tile 5 gets offset
                // (0.25, 0.5).
                lastUpdate = Time.time;

                // Hidden only once the last tile has been seen for its interval.
                if(currentTile >= tileCount) {
                    gameObject.SetActive(false);
                    yield break;
                }

                // Translate texture
                sharedMaterial.mainTextureOffset = new Vector2(
                        (currentTile % gridSize.x) * relativeTileSize.x,
                        1 - ((int)(currentTile  / gridSize.x) + 1) * relativeTileSize.y
                        );

                // Increment tiles
                currentTile++;
            }
            yield return null;
        }
    }

}
