using UnityEngine;

/// <summary>
/// Lists power-up indicator on GUI.
/// </summary>
public class PowerUpMeter : MonoBehaviour {
    private PowerUp powerUp;

    /// <summary>
    /// Empty gray pivot.
    /// </summary>
    [SerializeField]
    private Transform emptyPivot;

    /// <summary>
    /// Morph animation that plays after power-up expires.
    /// </summary>
    [SerializeField]
    private Transform morphAnimationPrefab;

    /// <summary>
    /// For efficiency.
    /// </summary>
    private Chassis chassis;

    /// <summary>
    /// Initializes on power-up activation.
    /// </summary>
    /// <param name="powerUp"></param>
    public void Initialize(PowerUp powerUp) {
        this.powerUp = powerUp;
        StartCoroutine("Deplete");
    }

    /// <summary>
    /// Depletes meter over time.
    /// </summary>
    private System.Collections.IEnumerator Deplete() {
        // Duration is read once at the start, so changing it on the power-up later does not
        // stretch or shorten a meter already running.
        float duration = powerUp.Duration;
        float elapsed = 0.0f;

        do {
            elapsed += Time.deltaTime;
            // The gray pivot grows from 0 to full height as time passes; at 2 s into a 10 s
            // power-up its Y scale is 0.2.
            emptyPivot.SetLocalScaleY(Mathf.Max(0.0f, elapsed / duration));
            // Wait one frame so the scale advances with real frame time.
            yield return null;
        } while (elapsed < duration);

        // Deactivation is driven from here, so the power-up ends when its meter runs out.
        powerUp.Deactivate();
    }

    /// <summary>
    /// Disposes of object.
    /// </summary>
    /// <param name="animate">Play animation?</param>
    public void Die(bool animate = true) {
        // Unity's overloaded comparison makes this false once the meter object has been destroyed,
        // so a late call starts no coroutine on it.
        if (this != null) {
            // A disposed meter no longer ends its power-up.
            StopCoroutine("Deplete");
            StartCoroutine(Dispose(animate));
        }
    }

    /// <summary>
    /// Animates exit, destroy when done.
    /// </summary>
    private System.Collections.IEnumerator Dispose(bool animate = true) {
        Vector3 destination = transform.position - new Vector3(200.0f, 0.0f, 0.0f);
        // Slides the meter 200 units to the left and waits for the slide to finish before the
        // morph plays.
        yield return StartCoroutine(Utils.Slide(transform, destination, 5.0f, 3.0f));

        if (animate) {
            // Relies on Start having cached the chassis, so Die must not run before the meter's
            // first frame.
            Transform morphAnimation = morphAnimationPrefab.InstantiatePrefab(chassis.Transform, Vector3.zero);
            // The morph instance is kept for 2 seconds, then removed together with the meter.
            yield return new WaitForSeconds(2.0f);
            morphAnimation.Destroy();
        }

        this.Destroy();
    }

    /// <summary>
    /// Gets information.
    /// </summary>
    private void Start() {
        chassis = MasterSceneController.Instance.Chassis;
    }
}
