using UnityEngine;
using System.Collections;

/// <summary>
/// Attracts soul pieces towards the player.
/// </summary>
public class Magnet : MonoBehaviour {
    /// <summary>
    /// Awake and Start are empty.
    /// </summary>
    private void Awake() {
    }

    /// <summary>
    /// Alert soul to collect itself.
    /// </summary>
    private void OnTriggerEnter(Collider collider) {
        // Every collider entering the trigger is assumed to carry a Soul component; any other
        // collider would make this throw.
        collider.GetComponent<Soul>().Collecting = true;
    }

    private void Start() {
    }
}

/// <summary>
/// Move and collect a power-up to enable soul magnetism.
/// </summary>
public class PowerUpMagnet : PowerUp {
    /// <summary>
    /// Prefab attracts souls when power-up is collected.
    /// </summary>
    [SerializeField]
    private Magnet magnetPrefab;

    /// <summary>
    /// Consequence of power-up being collected.
    /// </summary>
    private Magnet magnet;

    /// <summary>
    /// Animation that plays when the power-up is collected.
    /// </summary>
    protected override IEnumerator Collection() {
        yield return StartCoroutine(base.Collection());
        PlayerFlags.CanReceiveInput = true;
        Chassis.Rigidbody.isKinematic = false;
    }

    /// <summary>
    /// Event fires when the power-up has ended.
    /// </summary>
    public override void Deactivate() {
        base.Deactivate();
        PlayerController.AnimationLayer = string.Empty;
        PlayerController.PlayAnimation(PlayerAnimationType.Ride);
        // The magnet created in PreCollection is removed when the power-up ends.
        magnet.Destroy();
    }

    /// <summary>
    /// Code that executes before the power-up is collected.
    /// </summary>
    protected override void PreCollection() {
        base.PreCollection();
        PlayerController.AnimationLayer = "Magnet";
        PlayerController.PlayAnimation(PlayerAnimationType.Jump);
        // The magnet is parented to the chassis at zero offset so it moves with the player.
        magnet = magnetPrefab.InstantiatePrefab(Chassis.Transform, Vector3.zero);
    }

    /// <summary>
    /// What to do when the power-up will no longer trigger.
    /// </summary>
    public override void Release(bool force) {
        base.Release(force);

        // A collected power-up stays until its meter ends (Deactivate removes the magnet), so only a
        // forced release takes the magnet with it.
        if (force && magnet != null) {
            magnet.Destroy();
        }
    }
}
