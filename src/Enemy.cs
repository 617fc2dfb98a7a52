using UnityEngine;

/// <summary>
/// Reports every touch of the chassis to the player, who passes through it while wrecking if it
/// is wreckable.
/// </summary>
public class Enemy : MonoBehaviour
{
    [SerializeField]
    private bool wreckable;

    private PlayerController playerController;
    private Chassis chassis;

    public bool Wreckable
    {
        get { return wreckable; }
    }

    private void OnCollisionEnter(Collision collision)
    {
        OnTriggerEnter(collision.collider);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.transform == chassis.Transform)
        {
            playerController.CollideWith(this);
        }
    }

    private void Start()
    {
        playerController = MasterSceneController.Instance.PlayerController;
        chassis = MasterSceneController.Instance.Chassis;
    }
}
