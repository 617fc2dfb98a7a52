using UnityEngine;

/// <summary>
/// The bike's body. Registers itself in Awake so the others can fetch it from their own Awake or
/// Start, and counts the distance the bike has driven.
/// </summary>
public class Chassis : MonoBehaviour
{
    [SerializeField] private ControlledMaterialAnimator splash;
    [SerializeField] private float unitsPerMeter = 100f;

    private PlayerController playerController;
    private Vector3 startPosition;
    private Quaternion startRotation;
    private float travelledDistance;

    public Transform Transform { get; private set; }

    public Rigidbody Rigidbody { get; private set; }

    public DontGoThroughThings DontGoThroughThings { get; private set; }

    public ControlledMaterialAnimator Splash
    {
        get { return splash; }
    }

    /// <summary>
    /// Direction the bike is moving in: its driving speed along x plus the body's velocity.
    /// </summary>
    public Vector3 CurrentDirection
    {
        get { return (Vector3.right * playerController.CurrentSpeed + Rigidbody.velocity).normalized; }
    }

    /// <summary>
    /// Added to the driven distance; the warp's shift of the chassis itself is not counted.
    /// </summary>
    public int TravelledDistanceBonus { get; set; }

    public float FullTravelledDistance
    {
        get { return travelledDistance + TravelledDistanceBonus; }
    }

    public int TravelledDistance
    {
        get { return (int)FullTravelledDistance; }
    }

    /// <summary>
    /// Going through things switches off the movement check that stops the body at them.
    /// </summary>
    public bool CanGoThroughThings
    {
        get { return !DontGoThroughThings.enabled; }
        set { DontGoThroughThings.SetEnabled(!value); }
    }

    private void Awake()
    {
        MasterSceneController.Instance.Chassis = this;

        Transform = transform;
        Rigidbody = rigidbody;
        DontGoThroughThings = GetComponent<DontGoThroughThings>();

        startPosition = Transform.position;
        startRotation = Transform.rotation;
    }

    /// <summary>
    /// Puts the chassis at the height of the screen's centre.
    /// </summary>
    public void CenterVertically()
    {
        Transform.SetY(MasterSceneController.Instance.MainCamera.Transform.position.y);
    }

    public void ManualReset()
    {
        Transform.position = startPosition;
        Transform.rotation = startRotation;
        Rigidbody.velocity = Vector3.zero;
        CanGoThroughThings = false;

        travelledDistance = 0f;
        TravelledDistanceBonus = 0;
    }

    public void SetMaterialsColor(Color color)
    {
        foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>())
        {
            childRenderer.material.color = color;
        }
    }

    private void Start()
    {
        playerController = MasterSceneController.Instance.PlayerController;
    }

    private void Update()
    {
        // Counts only the bike's own driving, so a shift of the chassis (the warp) adds nothing,
        // and a dead bike, whose speed a fall leaves as it was, drives no further.
        if (playerController.GetCurrentMode() == PlayerModeType.Dead)
            return;
        travelledDistance += playerController.CurrentSpeed * Time.deltaTime / unitsPerMeter;
    }
}
