using UnityEngine;
using System.Collections;

/// <summary>
/// Move and collect a power-up to double soul intake.
/// </summary>
public class PowerUpDoubleSoul : PowerUp {

    /// <summary>
    /// Animation that plays when the power-up is collected.
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator Collection() {
        yield return StartCoroutine(base.Collection());
        // Input and physics are given back only after the base collection animation has finished.
        PlayerFlags.CanReceiveInput = true;
        Chassis.Rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Event fires when the power-up has ended.
    /// </summary>
    public override void Deactivate() {
        base.Deactivate();
        // Clears the "Fat" layer that PreCollection set.
        PlayerController.AnimationLayer = string.Empty;
        PlayerController.SoulMultiplier /= 2;
        PlayerController.ToggleExhaust();
    }

    /// <summary>
    /// Code that executes before the power-up is collected.
    /// </summary>
    protected override void PreCollection() {
        base.PreCollection();
        // The collection doubles and Deactivate halves, so each pair must run exactly once to
        // restore the multiplier; the two can be stacked.
        PlayerController.SoulMultiplier *= 2;
        // Called once here and once in Deactivate to flip the exhaust on and then off.
        PlayerController.ToggleExhaust();
        PlayerController.AnimationLayer = "Fat";
        PlayerController.PlayAnimation(PlayerAnimationType.Jump);
    }
}
