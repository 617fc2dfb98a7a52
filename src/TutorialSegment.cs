using UnityEngine;

/// <summary>
/// Tutorial TrackSegment with nothing to listen for.
/// </summary>
public class TutorialSegment : TrackSegment { }
