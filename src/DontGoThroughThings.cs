using UnityEngine;

/// <summary>
/// Keeps a fast body from passing through things between two physics steps: each step casts from
/// PreviousPosition to where the body is now and stops it at the first thing on layerMask.
/// </summary>
public class DontGoThroughThings : MonoBehaviour
{
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private float skinWidth = 0.1f;

    private Transform cachedTransform;
    private float minimumExtent;
    private float partialExtent;

    public Vector3 PreviousPosition { get; set; }

    /// <summary>
    /// The check starts again from where the body is, not from where it was last switched off.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
        PreviousPosition = cachedTransform.position;
    }

    private void Awake()
    {
        cachedTransform = transform;
        PreviousPosition = cachedTransform.position;

        // The body moves in the x/y plane, so its smaller extent there is the longest step it can
        // take without skipping past something.
        Vector3 extents = collider.bounds.extents;
        minimumExtent = Mathf.Min(extents.x, extents.y);
        partialExtent = minimumExtent * (1f - skinWidth);
    }

    private void FixedUpdate()
    {
        Vector3 movement = cachedTransform.position - PreviousPosition;
        float distance = movement.magnitude;

        if (distance > minimumExtent)
        {
            RaycastHit hit;
            if (Physics.Raycast(PreviousPosition, movement, out hit, distance, layerMask.value))
            {
                // Stops just short of the hit, leaving part of the body's extent in front of it.
                cachedTransform.position = hit.point - (movement / distance) * partialExtent;
            }
        }

        PreviousPosition = cachedTransform.position;
    }
}
