using UnityEngine;

/// <summary>
/// A list of scripted segments that can chain into another sequence when it runs out.
/// </summary>
public class ScriptedSequence : ScriptableObject {
    /// <summary>
    /// Contains floor data.
    /// </summary>
    [SerializeField]
    private ScriptedSegment[] segments;

    /// <summary>
    /// Sequence to play after this one finishes.
    /// </summary>
    [SerializeField]
    private ScriptedSequence nextSequence;

    /// <summary>
    /// Manages generation.
    /// </summary>
    private FloorGenerator floorGenerator;

    /// <summary>
    /// Index pointing to ScriptedSegment.
    /// </summary>
    private int index = -1;

    /// <summary>
    /// Segment that was grabbed last.
    /// </summary>
    public ScriptedSegment CurrentSegment {
        get {
            // Index starts at -1, so GetNextSegment must be called before this property is read.
            if (index < segments.Length) {
                return segments[index];
            }

            if (nextSequence != null) {
                // When this sequence is exhausted, the generator is switched to the next one,
                // which starts from its first segment.
                floorGenerator.ScriptedSequence = nextSequence;
                nextSequence.ManualReset();
                return nextSequence.GetNextSegment();
            }

            // Null means the scripted run is over and there is no follow-up.
            return null;
        }
    }

    /// <summary>
    /// Gets the next segment to be instantiated.
    /// </summary>
    public ScriptedSegment GetNextSegment() {
        ++index;
        return CurrentSegment;
    }

    /// <summary>
    /// Alert when FloorGenerator is otherwise occupied.
    /// </summary>
    public void ManualReset() {
        index = -1;
        // The generator reference is set only here, so ManualReset must run before the sequence
        // can chain.
        floorGenerator = MasterSceneController.Instance.TrackManager.FloorGenerator;
    }
}
