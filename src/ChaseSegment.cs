using UnityEngine;

/// <summary>
/// Monster chases player.
/// </summary>
public class ChaseSegment : TrackSegment {
    protected override void Awake() {
        base.Awake();
    }

    /// <summary>
    /// Overridden empty, so choosing this segment neither changes camera flags nor turns on
    /// targets.
    /// </summary>
    public override void OnSegmentSelected() {
    }
}
