/*
 * Once the chassis passes it, this target calls Trigger on every ITriggerable found on a
 * configured GameObject, and those are gathered once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerTarget : Target
{
    [SerializeField]
    private GameObject triggerableGameObject;

    private List<ITriggerable> triggerables;

    protected override void Awake()
    {
        base.Awake();
        triggerables = triggerableGameObject.GetInterfaces<ITriggerable>();
    }

    public override void SetOn(bool on)
    {
        base.SetOn(on);

        if (on)
            StartCoroutine("WaitForChopper");
        else
            StopCoroutine("WaitForChopper");
    }

    protected override void Trigger()
    {
        base.Trigger();

        // Runs after base.Trigger has switched the target off.
        foreach (var triggerable in triggerables)
            triggerable.Trigger();
    }
}
