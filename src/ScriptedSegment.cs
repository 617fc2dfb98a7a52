using UnityEngine;

/// <summary>
/// Serializable so an array of these can be edited on a ScriptedSequence asset.
/// </summary>
[System.Serializable]
public class ScriptedSegment {
    /// <summary>
    /// Visible floor type.
    /// </summary>
    [SerializeField]
    private FloorType realFloorType;

    /// <summary>
    /// Visible floor type.
    /// </summary>
    public FloorType RealFloorType { get { return realFloorType; } }

    /// <summary>
    /// Floor type used for rendering targets, etc.
    /// </summary>
    [SerializeField]
    private FloorType keyFloorType;

    /// <summary>
    /// Floor type used for rendering targets, etc.
    /// </summary>
    public FloorType KeyFloorType { get { return keyFloorType; } }

    /// <summary>
    /// Type of floor entity.
    /// </summary>
    [SerializeField]
    private PoolType floorEntityType;

    /// <summary>
    /// Type of floor entity.
    /// </summary>
    public PoolType FloorEntityType { get { return floorEntityType; } }
}
