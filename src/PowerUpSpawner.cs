using UnityEngine;

/// <summary>
/// Spawns power-ups at designated locations.
/// </summary>
public class PowerUpSpawner : MonoBehaviour {
    /// <summary>
    /// Prefabs that can be spawned.
    /// </summary>
    [SerializeField]
    private PowerUp[] powerUpPrefabs;

    /// <summary>
    /// Time since last power-up spawn.
    /// </summary>
    private float lastSpawnTime;

    /// <summary>
    /// Power-ups can take time to move to player.
    /// </summary>
    [SerializeField]
    private float minimumSpawnInterval = 30.0f; // Seconds

    /// <summary>
    /// Spawns power-up when new segment is queued.
    /// </summary>
    private void OnSegmentQueued(object sender, TrackSegmentArgs args) {
        // Both the 30-second default gap and a coin flip must pass; the coin flip is evaluated
        // only after the interval check.
        if (lastSpawnTime + minimumSpawnInterval < Time.time && Random.Range(0, 2) == 1) {
            TrackSegment segment = args.Segment;
            // Tutorial and transition segments never get power-ups, and no spawn time is recorded
            // for them, so the next eligible segment can still spawn.
            if (!segment.SegmentTag.IsTutorial() && segment.SegmentTag != TrackSegmentTag.Transition) {
                lastSpawnTime = Time.time;
                SpawnRandom(segment, segment.EntryPivot.position);
            }
        }
    }

    /// <summary>
    /// Creates random power-up instance and sets it in motion.
    /// </summary>
    private void SpawnRandom(TrackSegment segment, Vector3 position) {
        int length = powerUpPrefabs.Length;
        // An empty prefab list logs a warning and spawns nothing instead of throwing on the index.
        if (length == 0) {
            Debug.LogWarning("Tried to spawn random power-up, but no prefabs found on PowerUpSpawner.");
            return;
        }

        // The integer overload of Random.Range excludes the upper bound, so index stays in
        // 0..length-1.
        int index = Random.Range(0, length);
        PowerUp powerUp = Object.Instantiate(powerUpPrefabs[index]) as PowerUp;
        Transform powerUpTransform = powerUp.transform;
        // Parenting to the segment makes the power-up move and recycle with it.
        powerUpTransform.parent = segment.transform;
        powerUpTransform.position = position;
    }

    /// <summary>
    /// Finish initialization.
    /// </summary>
    private void Start() {
        // The first spawn cannot happen until a full interval after the scene starts.
        lastSpawnTime = Time.time;
    }
}
