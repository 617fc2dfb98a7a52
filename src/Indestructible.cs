using UnityEngine;

/// <summary>
/// A part of an obstacle that kills the player on touch, wrecking or not. Its owner re-arms
/// CanTrigger and CanCollide; each reports once.
/// </summary>
public class Indestructible : MonoBehaviour
{
    private PlayerController playerController;
    private Chassis chassis;

    public bool CanTrigger { get; set; }

    public bool CanCollide { get; set; }

    private void OnCollisionEnter(Collision collision)
    {
        if (CanCollide && collision.transform == chassis.Transform)
        {
            CanCollide = false;
            playerController.CollideWith(this);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (CanTrigger && collider.transform == chassis.Transform)
        {
            CanTrigger = false;
            playerController.CollideWith(this);
        }
    }

    private void Start()
    {
        playerController = MasterSceneController.Instance.PlayerController;
        chassis = MasterSceneController.Instance.Chassis;
    }
}
