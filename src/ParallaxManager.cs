/*
 * Owns the parallax setups, one per zone type, and drives whichever one is active. Awake registers
 * it with the master scene controller, Initialize indexes the child setups including inactive
 * ones, and Start caches the main camera's half-extents. Each LateUpdate passes the camera's
 * current speed and a cut-off x to the active setup, and SetSetup swaps setups and lines the new
 * one up at that cut-off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParallaxManager : MonoBehaviour
{
    [SerializeField]
    private Camera parallaxCamera;

    [SerializeField]
    private float tolerance = 600f;

    private Dictionary<ZoneType, ParallaxSetup> setups;

    private ParallaxSetup currentSetup;

    private float speed;

    private MainCamera mainCamera;

    private Vector2 cameraRadius;

    private Transform cameraTransform;

    public Camera ParallaxCamera
    {
        get
        {
            return parallaxCamera;
        }
    }

    private void Awake()
    {
        MasterSceneController.Instance.ParallaxManager = this;
    }

    public void Initialize()
    {
        ParallaxSetup[] parallaxSetups = GetComponentsInChildren<ParallaxSetup>(true);
        setups = new Dictionary<ZoneType, ParallaxSetup>(parallaxSetups.Length);

        for (int i = 0; i < parallaxSetups.Length; i++)
        {
            // Indexer assignment means a later setup with the same zone type replaces an earlier
            // one instead of throwing.
            setups[parallaxSetups[i].Type] = parallaxSetups[i];
            parallaxSetups[i].Initialize();
        }

        currentSetup = null;
    }

    public void InitializeCamera()
    {
        mainCamera = MasterSceneController.Instance.MainCamera;
        float orthographicSize = mainCamera.Camera.orthographicSize;
        cameraRadius = new Vector2(orthographicSize * mainCamera.Camera.aspect, orthographicSize);
        cameraTransform = mainCamera.Camera.transform;
    }

    private void LateUpdate()
    {
        speed = mainCamera.CurrentSpeed;

        // Worked: a camera at x 5000 with half-width 960 and tolerance 600 gives a cut-off of
        // 3440, well left of the visible edge.
        if (currentSetup != null)
            currentSetup.Move(speed, cameraTransform.position.x - cameraRadius.x - tolerance);
    }

    public void ManualReset()
    {

    }

    public void Reposition()
    {
        // Dereferences currentSetup, so it must follow a SetSetup call.
        currentSetup.Reposition(cameraTransform.position.x - cameraRadius.x - tolerance);
    }

    public void SetSetup(ZoneType zoneType)
    {
        if (currentSetup != null)
            currentSetup.SetEnabled(false);

        currentSetup = setups[zoneType];
        currentSetup.SetEnabled(true);

        Reposition();
    }

    private void Start()
    {
        InitializeCamera();
    }
}
