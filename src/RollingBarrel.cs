#region Header

using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// A rolling barrel obstacle.
/// </summary>
public class RollingBarrel : Obstacle
{
    #region Fields

    private Transform parent;
    private Vector3 defaultPosition;

    [SerializeField]
    private Transform barrel;

    [SerializeField]
    private Transform top;

    private IEnumerator rollEnumerator;

    [SerializeField]
    private float fallingSpeed = 1;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the collider.
    /// </summary>
    /// <value>The collider.</value>
    private new Collider Collider { get; set; }

    /// <summary>
    /// Gets or sets the rigidbody.
    /// </summary>
    /// <value>The rigidbody.</value>
    private new Rigidbody Rigidbody { get; set; }

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// Executed when the object awakens.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        Collider = collider;
        Rigidbody = rigidbody;

        parent = Transform.parent;
        // Captured once in Awake; its z is restored on every Activate and drives the roll depth.
        defaultPosition = Transform.position;
    }

    /// <summary>
    /// Activates.
    /// </summary>
    public override void Activate()
    {
        CanDrop = true;
        // The collider stays off until Drop, so a barrel waiting at rest cannot hit the player.
        Collider.enabled = false;
        Transform.SetZ(defaultPosition.z);
        Rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Waits a few seconds and then departs the spline.
    /// </summary>
    /// <returns>The delayed release.</returns>
    private IEnumerator DelayedRelease()
    {
        yield return new WaitForSeconds(3);

        MainCamera.RemoveLateUpdater(rollEnumerator);

        // A dead player's barrels are assumed to be returned through a forced Release and not
        // here.
        if (!PlayerFlags.Dead)
        {
            base.Release();
        }
    }

    /// <summary>
    /// Drops this instance.
    /// </summary>
    public override void Drop()
    {
        // CanDrop makes Drop take effect only once per activation.
        if (CanDrop)
        {
            CanDrop = false;
            CanCollide = true;
            Collider.enabled = true;
            Transform.parent = parent;

            rollEnumerator = Roll();

            // Roll runs as a camera late-updater and not as a coroutine, so it has to be removed
            // explicitly on hit or release.
            MainCamera.AddLateUpdater(rollEnumerator);
        }
    }

    /// <summary>
    /// Executes the collision event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    private void OnCollisionEnter(Collision collision)
    {
        if (CanCollide && Chassis.Transform == collision.transform)
        {
            CanCollide = false;

            MainCamera.RemoveLateUpdater(rollEnumerator);

            if (PlayerFlags.Wrecking)
            {
                Singleton<SoundManager>.Instance.Play(AudioType.BarrelSingleHit, 1);

                // Direction from the player's collider to the contact point, flattened to the
                // screen plane and scaled by 80 to knock the barrel away.
                var direction = collision.contacts[0].point - collision.collider.transform.position;

                direction.z = 0;
                Rigidbody.velocity = direction * 80;

                Singleton<SocialController>.Instance.ObstacleCount += 1;
            }
            else
            {
                PlayerController.CollideWith(this);
            }
        }
    }

    /// <summary>
    /// Departs the spline.
    /// </summary>
    /// <param name="force">If set to <c>true</c> forces departure.</param>
    public override void Release(bool force = false)
    {
        StopCoroutine("DelayedRelease");

        // When player gets killed, release barrel right away
        if (force || !gameObject.activeSelf)
        {
            MainCamera.RemoveLateUpdater(rollEnumerator);

            base.Release();
        }
        else
        {
            StartCoroutine("DelayedRelease");
        }
    }

    /// <summary>
    /// Roll the barrel.
    /// </summary>
    /// <returns>The enumerator.</returns>
    private IEnumerator Roll()
    {
        var camera = MainCamera.Camera;
        var viewportOrigin = camera.WorldToViewportPoint(Transform.position);
        var viewportDestination = viewportOrigin;

        // The barrel rolls straight down to a quarter of the viewport height, keeping its viewport
        // x.
        viewportDestination.y = 0.25f;

        // Drawn 10 units in front of its resting depth while it rolls.
        var z = defaultPosition.z - 10;
        var progress = 0f;

        do
        {
            progress += fallingSpeed*Time.deltaTime;

            var viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);

            top.SetLocalEulerZ(top.localEulerAngles.z + Time.deltaTime*5);

            var worldPosition = camera.ViewportToWorldPoint(viewportPosition);

            worldPosition.z = z;
            Transform.position = worldPosition;

            yield return null;
        } while (progress < 1);

        // Physics takes over only once the scripted descent ends.
        Rigidbody.isKinematic = false;

        Singleton<SoundManager>.Instance.Play(AudioType.BarrelWallHit, 1);

        // Never ends by itself; it stops only when removed from the camera's late-updaters.
        while (true)
        {
            barrel.SetLocalX(barrel.localPosition.x - Time.deltaTime*400);
            top.SetLocalEulerZ(top.localEulerAngles.z + Time.deltaTime*400);

            yield return null;
        }
    }

    #endregion

    #endregion
}
