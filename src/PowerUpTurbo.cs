using UnityEngine;
using System.Collections;

/// <summary>
/// Move and collect a power-up to release turbo.
/// </summary>
public class PowerUpTurbo : PowerUp {
    /// <summary>
    /// Acceleration before turbo is flipped on.
    /// </summary>
    private float previousAcceleration;

    /// <summary>
    /// Burst of flames attached to the player.
    /// </summary>
    [SerializeField]
    private Transform flamesPrefab;

    /// <summary>
    /// Instance of flames attached to the player.
    /// </summary>
    private Transform flames;

    /// <summary>
    /// Screen-space distortion prefab.
    /// </summary>
    [SerializeField]
    private Transform blurPrefab;

    /// <summary>
    /// Instance of screen-space distortion.
    /// </summary>
    private Transform blur;

    /// <summary>
    /// GUI camera, blur anchor.
    /// </summary>
    private Camera guiCamera;

    /// <summary>
    /// Power-up acceleration.
    /// </summary>
    [SerializeField]
    private float acceleration = 1000.0f;

    /// <summary>
    /// Power-up target speed.
    /// </summary>
    [SerializeField]
    private float targetSpeed = 5000.0f;

    /// <summary>
    /// Event fires when the power-up begins.
    /// </summary>
    public override void Activate() {
        base.Activate();
    }

    protected override void Awake() {
        base.Awake();
        // The GUI camera is cached here because the blur is anchored to it in PreCollection.
        guiCamera = MasterSceneController.Instance.GUIData.GUICamera;
    }

    /// <summary>
    /// Forces chassis position at eye level, stops rotating.
    /// </summary>
    private IEnumerator CenterChassis() {
        // Lerp t rises from 0 to 1 over about one second, moving the chassis from its start height
        // to 170.
        float progress = 0.0f;
        float y = Chassis.Transform.localPosition.y;
        do {
            progress += Time.deltaTime;
            // Past one second t would exceed 1, but Mathf.Lerp clamps it, so the last frame lands
            // on 170.
            Chassis.Transform.SetLocalY(Mathf.Lerp(y, 170.0f, progress));
            yield return null;
        } while (progress < 1.0f);
    }

    /// <summary>
    /// Animation that plays when the power-up is collected.
    /// </summary>
    protected override IEnumerator Collection() {
        yield return StartCoroutine(base.Collection());
        // Started by name so the coroutine can also be stopped by name.
        StartCoroutine("CenterChassis");

        PlayerFlags.Wrecking = true;
        PlayerFlags.TextTargetsEnabled = false;
        PlayerFlags.CanRotateAutomatically = false;
        Chassis.Transform.eulerAngles = Vector3.zero;

        Chassis.CanGoThroughThings = true;

        // The current acceleration is saved before it is overwritten, so PostDeactivate can
        // restore it after landing.
        previousAcceleration = PlayerController.Acceleration;
        PlayerController.Acceleration = acceleration;
        PlayerController.TargetSpeed = targetSpeed;
    }

    /// <summary>
    /// Event fires when the power-up has ended.
    /// </summary>
    public override void Deactivate() {
        // Turbo ends through the timed Land sequence rather than a call to base.Deactivate.
        StartCoroutine(Land());
    }

    /// <summary>
    /// Applies the turbo state directly, without the collection animation; the power-up is moved
    /// far off to the left and made active.
    /// </summary>
    public override void ForceCollect() {
        Chassis.Rigidbody.isKinematic = true;
        PlayerFlags.ClearInput();
        Transform.SetX(-20000.0f);

        gameObject.SetActive(true);
        PlayerController.LockedAnimations = false;

        // PreCollection spawns the blur and flames and switches to wheels before the turbo state
        // is set.
        PreCollection();
        StartCoroutine("CenterChassis");

        PlayerFlags.Wrecking = true;
        PlayerFlags.TextTargetsEnabled = false;
        PlayerFlags.CanRotateAutomatically = false;
        Chassis.Transform.eulerAngles = Vector3.zero;

        Chassis.CanGoThroughThings = true;

        // Same ordering as Collection: save the previous acceleration first, then set the turbo
        // values.
        previousAcceleration = PlayerController.Acceleration;
        PlayerController.Acceleration = acceleration;
        PlayerController.TargetSpeed = targetSpeed;
    }

    /// <summary>
    /// Reset properties.
    /// </summary>
    public System.Collections.IEnumerator Land(bool reviving = false) {
        Chassis.Rigidbody.isKinematic = false;
        // NaN tells the controller to go back to its normal speed.
        PlayerController.TargetSpeed = float.NaN;   // Return to statistic speed.
        PlayerFlags.CanReceiveInput = true;

        // When reviving, collisions are left as the revive logic set them.
        if (!reviving) {
            PlayerFlags.CanCollide = true;
        }

        PlayerFlags.TextTargetsEnabled = true;

        if (Meter != null) {
            Meter.Die();
        }

        // Half a second passes before the wheels are swapped back for treads.
        yield return new WaitForSeconds(0.5f);

        PlayerController.SetWheels(false);
        PlayerController.LockedAnimations = false;
        PlayerController.PlayAnimation(PlayerAnimationType.Ride);

        // Land on treads.
        PlayerFlags.Wrecking = false;
        Chassis.CanGoThroughThings = false;
        PlayerFlags.CanRotateAutomatically = true;

        ReleaseObjects();

        PlayerFlags.CanReceiveInput = true;

        // A further second passes before the acceleration is restored in PostDeactivate.
        yield return new WaitForSeconds(1.0f);

        PostDeactivate();
    }

    /// <summary>
    /// Updates when the deactivation process completes.
    /// </summary>
    protected override void PostDeactivate() {
        base.PostDeactivate();
        PlayerController.Acceleration = previousAcceleration;
    }

    /// <summary>
    /// Animation that plays before the power-up is collected.
    /// </summary>
    protected override void PreCollection() {
        // Input stays off until Land turns it back on.
        PlayerFlags.CanReceiveInput = false;

        // The blur is parented to the GUI camera at zero offset so it covers the screen.
        blur = Object.Instantiate(blurPrefab) as Transform;
        blur.parent = guiCamera.transform;
        blur.localPosition = Vector3.zero;

        // Wheels
        PlayerController.PlayAnimation(PlayerAnimationType.MonoWheel, false, false, true);
        PlayerController.SetWheels(true);

        // Flames
        flames = Object.Instantiate(flamesPrefab) as Transform;
        flames.parent = Chassis.Transform;
        flames.localEulerAngles = Vector3.zero;
        flames.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Kills of coroutines.
    /// </summary>
    public override void Release(bool force) {
        base.Release(force);

        // Only a forced release stops running coroutines, including Land and CenterChassis.
        if (force) {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Destroys instantiated objects.
    /// </summary>
    protected override void ReleaseObjects() {
        base.ReleaseObjects();

        if (flames != null) {
            Destroy(flames.gameObject);
        }

        if (blur != null) {
            Destroy(blur.gameObject);
        }

        // Cleared so a second call does not try to destroy the same objects again.
        flames = blur = null;
    }
}
