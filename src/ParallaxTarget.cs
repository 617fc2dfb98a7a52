/*
 * Once switched on, this target waits each frame for the chassis to pass it, then switches the
 * parallax manager to the configured zone setup.
 */
using UnityEngine;

public class ParallaxTarget : Target
{
    [SerializeField]
    private ZoneType zoneType;

    private ParallaxManager parallax;

    public override void SetOn(bool on)
    {
        base.SetOn(on);

        // The coroutine is started by name so that the StopCoroutine call by name can find and
        // stop it.
        if (on)
            StartCoroutine("WaitForChopper");
        else
            StopCoroutine("WaitForChopper");
    }

    protected override void Start()
    {
        base.Start();
        parallax = MasterSceneController.Instance.ParallaxManager;
    }

    protected override void Trigger()
    {
        base.Trigger();
        parallax.SetSetup(zoneType);
    }
}
