using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Obstacle that a wrecking player smashes; any other touch of the chassis kills the player.
/// </summary>
public class Destructible : Obstacle
{
    [SerializeField]
    private List<Vector3> soulPositions = new List<Vector3>();

    private void OnCollisionEnter(Collision collision)
    {
        OnTriggerEnter(collision.collider);
    }

    /// <summary>
    /// Reports at most once per activation, as Obstacle does.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (CanCollide && collider.transform == Chassis.Transform)
        {
            CanCollide = false;

            if (PlayerFlags.Wrecking)
            {
                Wreck();
            }
            else
            {
                OnWreckFailed();
                PlayerController.CollideWith(this);
            }
        }
    }

    protected virtual void OnWreckFailed()
    {
    }

    /// <summary>
    /// Souls from the soul pool appear at origin plus each relative position and fly straight to
    /// the bike; once collected they go back to the pool.
    /// </summary>
    protected void SpawnSouls(Transform origin)
    {
        foreach (Vector3 soulPosition in soulPositions)
        {
            Soul soul = TrackManager.SoulPool.GetSoul();

            if (soul == null)
            {
                break;
            }
            soul.transform.position = origin.position + soulPosition;
            soul.Activate();
            soul.ReleaseAfterCollected = true;
            soul.Collecting = true;
        }
    }

    protected virtual void Wreck()
    {
        Singleton<SocialController>.Instance.ObstacleCount += 1;
    }
}
