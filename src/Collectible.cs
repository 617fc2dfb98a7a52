using UnityEngine;

/// <summary>
/// Something the bike picks up. While Collecting it flies to the chassis; on arrival it is
/// collected and hidden. Hidden, its trigger is off, so only a shown collectible can be picked up.
/// </summary>
public class Collectible : MonoBehaviour
{
    protected const float FullyOpaque = 1f;

    [SerializeField] private float collectingDuration = 0.25f;

    private float collectingTime;

    public bool Collecting { get; set; }

    protected bool Collected { get; set; }

    protected PlayerController PlayerController { get; private set; }

    protected Chassis Chassis { get; private set; }

    protected virtual void Awake()
    {
    }

    protected virtual void Collect()
    {
        Collecting = false;
        Collected = true;
        collectingTime = 0f;
        SetOpacity(0f);
    }

    /// <summary>
    /// Hidden and idle, as when waiting in its pool.
    /// </summary>
    public virtual void ManualReset()
    {
        Collecting = false;
        Collected = false;
        collectingTime = 0f;
        SetOpacity(0f);
    }

    protected void SetOpacity(float opacity)
    {
        Color color = renderer.material.color;
        color.a = opacity;
        renderer.material.color = color;
        collider.enabled = opacity > 0f;
    }

    protected virtual void Start()
    {
        PlayerController = MasterSceneController.Instance.PlayerController;
        Chassis = MasterSceneController.Instance.Chassis;
    }

    private void Update()
    {
        if (Collecting)
        {
            // Lerps from where it is now towards the moving chassis, arriving when the time is up.
            collectingTime += Time.deltaTime / collectingDuration;
            transform.position = Vector3.Lerp(transform.position, Chassis.Transform.position, collectingTime);

            if (collectingTime >= 1f)
            {
                Collect();
            }
        }
    }
}
