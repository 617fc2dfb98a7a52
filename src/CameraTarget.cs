/*
 * A target that carries the viewport point where MainCamera keeps it. While on and not stationary,
 * it follows the chassis once per frame on whichever axes are enabled. ManualReset restores the
 * viewport point read in Awake.
 */
using UnityEngine;
using System.Collections;

public class CameraTarget : Target
{
    [SerializeField]
    private Vector3 viewportPosition;
    public Vector3 ViewportPosition
    {
        get { return viewportPosition; }
        set { viewportPosition = value; }
    }

    private Vector3 defaultViewportPosition;
    [SerializeField]
    private bool stationary;
    protected bool Stationary
    {
        get { return stationary; }
        set { stationary = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Captures the inspector value so ManualReset can undo shifts made by SetViewportByOffset.
        defaultViewportPosition = ViewportPosition;
    }

    private IEnumerator EscortChopper()
    {
        // The body runs once before On is checked, and the loop ends on the first frame after On
        // turns false.
        do
        {
            if (Horizontal)
            {
                transform.SetX(Chassis.Transform.position.x);
            }

            if (Vertical)
            {
                transform.SetY(Chassis.Transform.position.y);
            }
            yield return null;
        } while (On);
    }

    public override void ManualReset()
    {
        base.ManualReset();
        ViewportPosition = defaultViewportPosition;
    }

    public override void SetOn(bool on)
    {
        base.SetOn(on);
        if (on)
        {
            if (gameObject.activeInHierarchy && !stationary)
            {
               // Started by name, and not stopped when turned off; the loop exits by itself once
               // On is false.
               StartCoroutine("EscortChopper");
            }
        }
    }

    public void SetViewportByOffset(float offsetX, float offsetY, float offsetZ)
    {
        // Offsets accumulate, e.g. (0.5, 0.5, 0) shifted by (0.1, 0, 0) gives (0.6, 0.5, 0).
        viewportPosition = new Vector3(viewportPosition.x + offsetX, viewportPosition.y + offsetY, viewportPosition.z + offsetZ);
    }
}
