using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Encapsulates a section of the track.
/// </summary>
[System.Serializable]
public class TrackSegment : MonoBehaviour {
    /// <summary>
    /// Entry or left pivot.
    /// </summary>
    [SerializeField]
    private Transform entryPivot;

    /// <summary>
    /// Entry or left pivot.
    /// </summary>
    public Transform EntryPivot { get { return entryPivot; } set { entryPivot = value; } }

    /// <summary>
    /// Exit or right exit.
    /// </summary>
    [SerializeField]
    private Transform exitPivot;

    /// <summary>
    /// Exit or right exit.
    /// </summary>
    public Transform ExitPivot { get { return exitPivot; } set { exitPivot = value; } }

    /// <summary>
    /// How far did we dip below the ground during the last frame?
    /// </summary>
    public float DistanceSunkLastFrame { get; set; }

    /// <summary>
    /// Controls what kinds of segments can follow.
    /// </summary>
    [SerializeField]
    private TrackSegmentTag segmentTag;

    /// <summary>
    /// Controls what kinds of segments can follow.
    /// </summary>
    public TrackSegmentTag SegmentTag {
        get { return segmentTag; } set { segmentTag = value; }
    }

    /// <summary>
    /// Soul targets.
    /// </summary>
    public List<Target> Targets { get; private set; }

    /// <summary>
    /// Points that can be hooked onto.
    /// </summary>
    public List<HookableZone> HookableZones { get; private set; }

    /// <summary>
    /// Objects to be indirectly queried on segment deselect.
    /// </summary>
    public List<IResettable> Resettables { get; private set; }

    /// <summary>
    /// Allocate memory.
    /// </summary>
    protected virtual void Awake() {
        // The lists are created in Awake, so Register called before Awake would throw.
        Targets = new List<Target>();
        HookableZones = new List<HookableZone>();
        Resettables = new List<IResettable>();
    }

    /// <summary>
    /// Gets XY coordinates of entry or left exit.
    /// </summary>
    /// <returns>XY coordinates of entry or left exit</returns>
    public Vector3 GetEntryPivot() {
        if (EntryPivot == null) {
            // Missing pivot references are looked up once by child name and then kept.
            EntryPivot = transform.FindChildByName("Entry Pivot");
        }

        if (EntryPivot != null) {
            // A negative X scale mirrors the segment, so the entry and exit pivots swap sides.
            return transform.localScale.x > 0.0f ? EntryPivot.position : ExitPivot.position;
        }

        // Without a pivot the segment centre is used, which can leave gaps or overlaps between
        // segments.
        Debug.LogError("No entry pivot found at " + transform.name + "! Using transform center as default.");
        return transform.position;
    }

    /// <summary>
    /// Gets XY coordinates of exit or right exit.
    /// </summary>
    /// <returns>XY coordinates of exit or right exit</returns>
    public Vector3 GetExitPivot() {
        if (ExitPivot == null) {
            ExitPivot = transform.FindChildByName("Exit Pivot");
        }

        if (ExitPivot != null) {
            // A flipped segment uses its entry pivot as the right edge.
            return transform.localScale.x > 0.0f ? ExitPivot.position : EntryPivot.position;
        }

        Debug.LogError("No exit pivot found at " + transform.name + "! Using transform center as default.");
        return transform.position;
    }

    /// <summary>
    /// Right bound of segment, take positive scale into account.
    /// </summary>
    /// <returns>X float</returns>
    public float GetRightBound() {
        return GetExitPivot().x;
    }

    /// <summary>
    /// Clear data.
    /// </summary>
    public void ManualReset() {
        ResetResettables();
    }

    /// <summary>
    /// Shifts the horizontal position of the segment to stick right after the given segment.
    /// 
    /// How to calculate offset:
    /// (must take entry and exit pivot into account)
    /// 
    /// (1) Differing signs:
    /// A.right exit relative position  = 11 - 2 = 9
    /// B.left exit relative position   = -4 - -1 = -3
    /// 
    /// AE + BE = 7
    /// 7 / 2 = 3.5
    /// 
    /// (Sum of entry relative positions of A and B)
    /// 
    /// 
    /// (2) Same sign:
    /// C.right exit relative position  = 0 - -4 = 4
    /// D.left exit relative position   = 3 - -4 = 7
    /// 7 - 4 = 3
    /// </summary>
    public void MoveAfter(TrackSegment segment) {
        // New X = previous segment's exit + (own position - own entry pivot). With exit 100,
        // position 50 and entry pivot 40, X becomes 110.
        Vector3 offset = segment.GetExitPivot();
        Vector3 displacement = transform.position - GetEntryPivot();

        offset = offset + displacement;
        // Only X is changed; Y and Z stay as they are.
        transform.SetX(offset.x);

        // Moving a segment counts as reuse, so registered objects are reset.
        ResetResettables();
    }

    /// <summary>
    /// Inverse of MoveAfter(), above.
    /// </summary>
    /// <param name="segment"></param>
    public void MoveBefore(TrackSegment segment) {
        // New X = next segment's entry + (own position - own exit pivot).
        Vector3 offset = segment.GetEntryPivot();
        Vector3 displacement = transform.position - GetExitPivot();

        offset = offset + displacement;
        transform.SetX(offset.x);

        ResetResettables();
    }

    /// <summary>
    /// Turns targets off.
    /// </summary>
    public virtual void OnSegmentDeselected() {
        foreach (Target target in Targets) {
            target.SetOn(false);
        }
    }

    /// <summary>
    /// Sets camera flags and turns targets on.
    /// </summary>
    public virtual void OnSegmentSelected() {
        PlayerFlags.HookZoneCamera = false;
        PlayerFlags.CameraLocked = SegmentTag == TrackSegmentTag.CityBuildingTop;
        
        // Targets is null if Awake has not run yet.
        if (Targets != null) {
            foreach (Target target in Targets) {
                target.SetOn(true);
            }
        }
    }

    /// <summary>
    /// Adds target (and resettable) to registry.
    /// </summary>
    /// <param name="target"></param>
    public void Register(Target target) {
        // Registration is idempotent; a duplicate is ignored.
        if (!Targets.Contains(target)) {
            Targets.Add(target);
        }

        // A target is also registered as a resettable.
        Register(target as IResettable);
    }

    /// <summary>
    /// Adds hookable zone to registry.
    /// </summary>
    /// <param name="zone"></param>
    public void Register(HookableZone zone) {
        if (!HookableZones.Contains(zone)) {
            HookableZones.Add(zone);
        }
    }

    /// <summary>
    /// Adds resettable to registry.
    /// </summary>
    /// <param name="resettable"></param>
    public void Register(IResettable resettable) {
        if (!Resettables.Contains(resettable)) {
            Resettables.Add(resettable);
        }
    }

    /// <summary>
    /// Queries objects that need to be indirectly cleared, such as particle systems.
    /// </summary>
    private void ResetResettables() {
        // Null before Awake; skipping it makes early moves harmless.
        if (Resettables == null) {
            return;
        }

        foreach (IResettable resettable in Resettables) {
            resettable.ManualReset();
        }
    }

    /// <summary>
    /// Removes resettable from registry.
    /// </summary>
    /// <param name="resettable"></param>
    public void Unregister(IResettable resettable) {
        Resettables.Remove(resettable);
    }
}
