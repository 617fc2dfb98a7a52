/*
 * Scrolls one parallax layer sideways and recycles its child segments in a ring so the strip seems
 * endless. The queue's head is the first segment in the chain and the tail the last; once the
 * head's exit edge passes the cut-off, it is moved past the tail and rotated to the back.
 * Initialize must run before Move or Reposition.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ParallaxLayer : MonoBehaviour
{
    private ParallaxSegment[] segments;

    private Queue<ParallaxSegment> segmentQueue;

    private ParallaxSegment firstSegment;

    private ParallaxSegment lastSegment;

    [SerializeField]
    private ZoneType[] allowedZones;

    [SerializeField]
    private float relativeSpeed;

    [SerializeField]
    private bool alphabeticOrder;

    public ZoneType[] AllowedZones
    {
        get
        {
            return allowedZones;
        }
    }

    private Transform Transform
    {
        get;
        set;
    }

    public void Initialize()
    {
        Transform = transform;
        segments = GetComponentsInChildren<ParallaxSegment>();

        if (alphabeticOrder)
            Array.Sort(segments, (a, b) => a.name.CompareTo(b.name));

        segmentQueue = new Queue<ParallaxSegment>(segments.Length);

        ResetQueue();
    }

    public void Move(float baseSpeed, float cutOff)
    {
        // A zero or negative delta time, such as while time is frozen, skips both the move and the
        // recycling check.
        if (Time.deltaTime <= 0)
            return;

        Transform.Translate(Vector3.right * relativeSpeed * baseSpeed * Time.deltaTime);

        if (firstSegment.ExitPivot < cutOff)
            MoveSegmentToLast();
    }

    private void MoveSegmentToLast()
    {
        float distance = Mathf.Abs(firstSegment.EntryPivot - lastSegment.ExitPivot);
        // The segment jumps right by the gap between its own entry edge and the tail's exit edge,
        // less 2 units so the two overlap slightly.
        firstSegment.transform.SetX(firstSegment.transform.position.x + distance - 2f);
        lastSegment = segmentQueue.Dequeue();
        segmentQueue.Enqueue(lastSegment);
        firstSegment = segmentQueue.Peek();
    }

    public void Reposition(float cutOff)
    {
        segments[0].Reposition(cutOff);

        for (int i = 1; i < segments.Length; i++)
        {
            // Each later segment is placed so its entry edge meets the previous segment's exit
            // edge, building the chain left to right.
            segments[i].Reposition(segments[i - 1].ExitPivot);
        }

        ResetQueue();
    }

    private void ResetQueue()
    {
        segmentQueue.Clear();

        for (int i = 0; i < segments.Length; i++)
        {
            segmentQueue.Enqueue(segments[i]);
        }

        firstSegment = segmentQueue.Peek();
        lastSegment = segments[segments.Length - 1];
    }
}
