#region Header

using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// Meteor obstacle.
/// </summary>
public class Meteor : Obstacle
{
    #region Fields

    /// <summary>
    /// Meteor obstacle that falls from the top-left of the viewport to the ground marker, holding
    /// back obstacle, soul cluster and powerup spawns and straight floor pieces until it lands.
    /// </summary>
    [SerializeField]
    private Transform groundMeteor;
    private Renderer groundRenderer;

    [SerializeField]
    private Transform fallingMeteor;

    [SerializeField]
    private Indestructible indestructible;

    private Vector3 defaultMeteorPosition;
    private Vector3 fallingOffset;

    [SerializeField]
    private ControlledMaterialAnimator explosionAnimator;

    [SerializeField]
    private float fallingSpeed = 0.5f;

    private MainCamera mainCamera;

    /// <summary>
    /// Set while Fall holds back the spawns and the floor, until the meteor lands.
    /// </summary>
    private bool falling;

    #endregion

    #region Methods

    #region Public

    /// <summary>
    /// Activates.
    /// </summary>
    public override void Activate()
    {
        base.Activate();

        groundRenderer.enabled = false;
        explosionAnimator.gameObject.SetActive(false);
        fallingMeteor.renderer.enabled = false;
        fallingMeteor.collider.enabled = false;
        fallingMeteor.localPosition = defaultMeteorPosition;
        groundMeteor.SetLocalX(0);

        indestructible.CanTrigger = true;
        indestructible.CanCollide = true;

        // A restart after pooling must not leave an earlier Fall running alongside the new one.
        StopCoroutine("Fall");
        StartCoroutine("Fall");
    }

    /// <summary>
    /// Executed when the object awakens.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        groundRenderer = groundMeteor.renderer;

        defaultMeteorPosition = fallingMeteor.localPosition;
        mainCamera = MasterSceneController.Instance.MainCamera;

        CalculateOffset();
    }

    /// <summary>
    /// Calculates the offset.
    /// </summary>
    private void CalculateOffset()
    {
        var camera = mainCamera.Camera;
        var pivotViewport = camera.WorldToViewportPoint(fallingMeteor.position);
        var bottomViewport = camera.WorldToViewportPoint(new Vector3(fallingMeteor.position.x, fallingMeteor.renderer.bounds.min.y, fallingMeteor.position.z));

        // Viewport-space distance from the falling meteor's pivot down to the bottom of its
        // renderer bounds, so the start point can be shifted by it.
        fallingOffset = bottomViewport - pivotViewport;
    }

    /// <summary>
    /// Waits a few seconds and then departs the spline.
    /// </summary>
    /// <returns>The delayed release.</returns>
    private IEnumerator DelayedRelease()
    {
        yield return new WaitForSeconds(10);

        // A Fall still running here is stopped; OnDisable gives back what it held.
        StopCoroutine("Fall");

        base.Release();
    }

    /// <summary>
    /// Falls the enumerator.
    /// </summary>
    /// <returns>The enumerator.</returns>
    private IEnumerator Fall()
    {
        FloorGenerator.LockPool(PoolType.Obstacle);
        FloorGenerator.LockPool(PoolType.SoulCluster);
        FloorGenerator.LockPool(PoolType.Powerup);

        FloorGenerator.AddFloorTypeLock(this, FloorType.Straight);
        falling = true;

        while (true)
        {
            // Waits until the ground meteor, less the camera radius, passes the right bound before
            // the visible fall begins.
            if (groundMeteor.position.x - mainCamera.Radius.x < mainCamera.RightBound)
            {
                break;
            }

            yield return null;
        }

        var camera = mainCamera.Camera;
        // Starts at the top-left viewport corner, shifted by the offset so the renderer bounds
        // begin at the top edge.
        var viewportOrigin = new Vector3(0, 1, 0) - fallingOffset;
        var viewportDestination = camera.WorldToViewportPoint(groundMeteor.position);

        // Forces the fall to end at the right viewport edge whatever the ground meteor's own
        // viewport x is.
        viewportDestination.x = 1;

        var z = fallingMeteor.position.z;
        var worldPosition = camera.ViewportToWorldPoint(viewportOrigin);

        worldPosition.z = z;
        fallingMeteor.position = worldPosition;
        fallingMeteor.renderer.enabled = true;

        var progress = 0f;

        Singleton<SoundManager>.Instance.Play(AudioType.AsteroidFalling, 1);
        
        do
        {
            // The lerp factor grows by fallingSpeed per second, so with the default 0.5 the fall
            // lasts about two seconds.
            progress += fallingSpeed*Time.deltaTime;

            var viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);

            worldPosition = camera.ViewportToWorldPoint(viewportPosition);
            worldPosition.z = z;
            fallingMeteor.position = worldPosition;

            // The last step can overshoot past 1; Vector3.Lerp clamps the factor, so the final
            // position is the destination.
            yield return null;
        } while (progress < 1);

        fallingMeteor.renderer.enabled = false;
        fallingMeteor.collider.enabled = true;

        Singleton<SoundManager>.Instance.Play(AudioType.AsteroidImpact, 1);

        // The ground meteor is placed 340 world units to the right of where the falling meteor
        // ends.
        groundMeteor.SetX(fallingMeteor.position.x + 340);
        groundRenderer.enabled = true;
        explosionAnimator.Play();

        GiveBackSpawns();
    }

    /// <summary>
    /// Gives back the spawns and the floor that Fall holds, when the meteor lands or its fall is
    /// stopped.
    /// </summary>
    private void GiveBackSpawns()
    {
        falling = false;
        FloorGenerator.UnlockPool(PoolType.Obstacle);
        FloorGenerator.UnlockPool(PoolType.SoulCluster);

        // The powerup pool stays locked while a powerup is active, presumably released by the
        // powerup logic itself.
        if (!PlayerFlags.PowerUpOngoing)
        {
            FloorGenerator.UnlockPool(PoolType.Powerup);
        }

        FloorGenerator.RemoveFloorTypeLock(this);
    }

    /// <summary>
    /// A fall stopped before it lands, as a release stops it, gives back the spawns and the floor.
    /// </summary>
    private void OnDisable()
    {
        if (falling)
        {
            GiveBackSpawns();
        }
    }

    /// <summary>
    /// Manually reset of state.
    /// </summary>
    public override void ManualReset()
    {
        base.ManualReset();

        explosionAnimator.gameObject.SetActive(false);
        groundRenderer.enabled = false;
        fallingMeteor.renderer.enabled = false;
        fallingMeteor.collider.enabled = false;
        fallingMeteor.localPosition = defaultMeteorPosition;
    }

    /// <summary>
    /// Departs the spline.
    /// </summary>
    /// <param name="force">If set to <c>true</c> forces departure.</param>
    public override void Release(bool force = false)
    {
        StopCoroutine("DelayedRelease");

        // When player gets killed, release meteor right away
        if (force || !gameObject.activeSelf)
        {
            base.Release(force);
        }
        else
        {
            StartCoroutine("DelayedRelease");
        }
    }

    #endregion

    #endregion
}
