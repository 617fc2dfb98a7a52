/*
 * Carries the selected track segment as the payload of segment events.
 */
using System;

public class TrackSegmentArgs : EventArgs {
    public TrackSegmentArgs(TrackSegment segment) {
        Segment = segment;
    }

    public TrackSegment Segment { get; private set; }
}
