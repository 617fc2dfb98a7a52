#region Header

using UnityEngine;

#endregion

/// <summary>
/// Base class for any obstacle.
/// </summary>
public class Obstacle : FloorEntity
{
    #region Properties

    /// <summary>
    /// Gets the player controller.
    /// </summary>
    /// <value>The player controller.</value>
    protected PlayerController PlayerController { get; private set; }

    /// <summary>
    /// Gets the chassis.
    /// </summary>
    /// <value>The chassis.</value>
    protected Chassis Chassis { get; private set; }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether it can collide.
    /// </summary>
    /// <value><c>true</c> if it can collide; otherwise, <c>false</c>.</value>
    protected bool CanCollide { get; set; }

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// Activates.
    /// </summary>
    public override void Activate()
    {
        // Re-arms the single collision report each time the obstacle is taken from the pool.
        CanCollide = true;
    }

    /// <summary>
    /// Executed when the object awakens.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Pooled obstacles start in the pool from Awake, before any Activate.
        if (AddToPool)
        {
            TrackManager.ObstaclePool.Add(this);
        }
    }

    /// <summary>
    /// Drops the obstacle.
    /// </summary>
    public virtual void Drop()
    {
    }

    /// <summary>
    /// Executes the collision event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    private void OnCollisionEnter(Collision collision)
    {
        // Solid collisions go through the same path as triggers, so both report at most once per
        // activation.
        OnTriggerEnter(collision.collider);
    }

    /// <summary>
    /// Executes the trigger event.
    /// </summary>
    /// <param name="collider">Collider.</param>
    private void OnTriggerEnter(Collider collider)
    {
        // Only the player's chassis counts; CanCollide is cleared first so later contacts in the
        // same activation are ignored.
        if (CanCollide && collider.transform == Chassis.Transform)
        {
            CanCollide = false;

            PlayerController.CollideWith(this);
        }
    }

    /// <summary>
    /// Departs the spline.
    /// </summary>
    /// <param name="force">If set to <c>true</c> forces departure.</param>
    public override void Release(bool force = false)
    {
        // Reinsert ourself into the pool
        TrackManager.ObstaclePool.Add(this);
    }

    /// <summary>
    /// Executed on start.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        PlayerController = MasterSceneController.Instance.PlayerController;
        Chassis = MasterSceneController.Instance.Chassis;
    }

    #endregion

    #endregion
}
