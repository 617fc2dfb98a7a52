/*
 * Base for track objects that act once the chassis passes them. Start fetches the chassis and
 * camera and, unless activation is manual, registers with a parent track segment if one is found.
 * SetOn records the on flag, and subclasses run WaitForChopper while on, which calls Trigger when
 * the chassis crosses the target on an enabled axis; Trigger then switches the target off, ending
 * the wait.
 */
using UnityEngine;
using System.Collections;

public abstract class Target : MonoBehaviour, IResettable
{
    [SerializeField]
    protected bool manualActivation = false;

    [SerializeField]
    private bool horizontal = true;

    [SerializeField]
    private bool vertical = true;

    public Transform Transform { get; private set; }

    public bool Horizontal
    {
        get { return horizontal; }
        set { horizontal = value; }
    }

    public bool Vertical
    {
        get { return vertical; }
        set { vertical = value; }
    }

    protected bool On { get; set; }
    protected Chassis Chassis { get; private set; }
    protected MainCamera MainCamera { get; private set; }

    protected virtual void Awake()
    {
        Transform = transform;
        Vertical = vertical;
        Horizontal = horizontal;
    }

    /// <summary>
    /// Copies the chassis position onto the target on the enabled axes each frame, runs at least
    /// once, and ends after a frame in which On is false.
    /// </summary>
    private IEnumerator EscortChopper()
    {
        do
        {
            if (Horizontal)
                transform.SetX(Chassis.Transform.position.x);

            if (Vertical)
                transform.SetY(Chassis.Transform.position.y);

            yield return null;
        }
        while (On);
    }

    public virtual void Register()
    {
        if (!manualActivation)
        {
            var segment = this.FindTrackSegmentParent();

            if (segment)
                segment.Register(this);
        }
    }

    public virtual void ManualReset()
    {
        // Stops every running coroutine but leaves On unchanged.
        StopAllCoroutines();
    }

    public virtual void SetOn(bool on)
    {
        On = on;
    }

    protected virtual void Start()
    {
        Chassis = MasterSceneController.Instance.Chassis;
        MainCamera = MasterSceneController.Instance.MainCamera;
        Register();
    }

    protected virtual void Trigger()
    {
        SetOn(false);
    }

    protected IEnumerator WaitForChopper()
    {
        do
        {
            // The horizontal test wins, and the vertical one is checked only when the horizontal
            // one does not fire.
            if (Horizontal && Chassis.Transform.position.x > Transform.position.x)
                Trigger();
            else if (Vertical && Chassis.Transform.position.y > Transform.position.y)
                Trigger();

            // On is tested after the yield, so a Trigger that clears it ends the loop on the next
            // frame.
            yield return null;
        }
        while (On);
    }
}
