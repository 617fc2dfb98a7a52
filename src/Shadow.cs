/*
 * Positions and scales the player's ground shadow from the raycast hit that ShadowRay supplies
 * each frame. PlaceShadow moves it to the hit point and matches the hit object's angle, and
 * ResizeShadow shrinks it linearly with distance within set bounds. SetVisible does nothing while
 * the shadow is marked as on a container.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    [SerializeField] private ShadowRay shadowRay;
    [SerializeField] private Vector2 maxSize;
    [SerializeField] private Vector2 minSize;

    private bool onContainer;
    private float shadowX;
    private float shadowY;

    public Vector2 MaxSize
    {
        get { return maxSize; }
        set { maxSize = value; }
    }

    public Vector2 MinSize
    {
        get { return minSize; }
        set { minSize = value; }
    }

    public bool OnContainer
    {
        get { return onContainer; }
        set { onContainer = value; }
    }

    public void PlaceShadow(RaycastHit hitPoint)
    {
        // A default RaycastHit, as passed when no ground hit was chosen, has no collider and
        // leaves the shadow where it is.
        if (hitPoint.collider == null)
        {
            return;
        }

        if (hitPoint.collider.GetType() != typeof(MeshCollider))
        {
            transform.SetX(hitPoint.point.x);
            transform.SetY(hitPoint.point.y);

            // Off the straight-down ray (wall riding) the local angle is copied; under a parent
            // tagged "inverted" the world angle is negated.
            if (shadowRay.RayDirection != Vector3.down)
            {
                transform.SetLocalEulerZ(hitPoint.transform.localEulerAngles.z);
            }
            else if (hitPoint.transform.parent.tag == "inverted")
            {
                transform.SetEulerZ(-hitPoint.transform.eulerAngles.z);
            }
            else
            {
                transform.SetEulerZ(hitPoint.transform.eulerAngles.z);
            }
        }
        else
        {
            transform.SetX(hitPoint.point.x);
            transform.SetY(hitPoint.point.y);
            // Mesh collider hits keep the position but lay the shadow flat.
            transform.SetLocalEulerZ(0);
        }
    }

    public void ResizeShadow(float distance)
    {
        // Width shrinks with distance, so 100 gives 165.48 before clamping, and the raw value
        // reaches zero near 988.7; height is always width divided by 12.
        shadowX = -0.1862f * distance + 184.1f;
        shadowX = Mathf.Clamp(shadowX, minSize.x, maxSize.x);
        shadowY = shadowX / 12f;

        transform.localScale = new Vector3(shadowX, shadowY, 0);
    }

    public void SetVisible(bool visible)
    {
        // While on a container, visibility requests are ignored.
        if (!onContainer)
        {
            transform.renderer.enabled = visible;
        }
    }
}
