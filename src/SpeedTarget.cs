/*
 * Once switched on, this target waits each frame for the chassis to pass it, then sets the
 * player's target speed and acceleration to the configured values, with acceleration defaulting to
 * 1.
 */
using UnityEngine;

public class SpeedTarget : Target
{
    [SerializeField]
    private float speed;

    private PlayerController playerController;

    [SerializeField]
    private float acceleration = 1;

    public override void SetOn(bool on)
    {
        base.SetOn(on);

        if (on)
            StartCoroutine("WaitForChopper");
        else
            StopCoroutine("WaitForChopper");
    }

    protected override void Start()
    {
        base.Start();
        playerController = MasterSceneController.Instance.PlayerController;
    }

    protected override void Trigger()
    {
        // base.Trigger switches the target off, so the wait loop ends and the speed is applied
        // once.
        base.Trigger();
        playerController.TargetSpeed = speed;
        playerController.Acceleration = acceleration;
    }
}
