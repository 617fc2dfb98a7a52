/*
 * On Awake, moves the object to the world point at the given viewport position of the camera,
 * keeping its own z; a viewport position of (0.5, 0.5) is the centre of the view.
 */
using UnityEngine;

public class ViewportPositionAdjuster : MonoBehaviour
{
    [SerializeField]
    private Camera camera;

    [SerializeField]
    private Vector3 viewportPosition;

    private void Awake()
    {
        var position = camera.ViewportToWorldPoint(viewportPosition);
        position.z = transform.position.z;
        transform.position = position;
    }
}
