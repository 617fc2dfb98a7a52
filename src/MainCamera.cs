/*
 * Registers itself with the scene controller and, each late update, slides horizontally so the
 * target sits at the target's chosen viewport point, then records its horizontal speed. After
 * moving, it steps enumerators added by other code once per frame, dropping each when finished.
 * ManualReset returns it to the default position with zero speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCamera : MonoBehaviour
{
    [SerializeField]
    private CameraTarget target;
    [SerializeField]
    private Vector3 defaultPosition = new Vector3(-2000f, 168, -400f);
    private Camera cullingCamera;
    public CameraTarget Target
    {
        get { return target; }
    }

    public Camera Camera
    {
        get;
        private set;
    }

    public Transform Transform
    {
        get;
        private set;
    }

    [SerializeField]
    private float currentSpeed;
    public float CurrentSpeed
    {
        get { return currentSpeed; }
        set { currentSpeed = value; }
    }

    public Vector2 Radius
    {
        get;
        private set;
    }

    public float LeftBound
    {
        get { return Transform.position.x - Radius.x; }
    }

    public float RightBound
    {
        get { return Transform.position.x + Radius.x; }
    }

    private List<System.Collections.IEnumerator> lateUpdaters;
    public void AddLateUpdater(System.Collections.IEnumerator enumerator)
    {
        lateUpdaters.Add(enumerator);
    }

    private void Awake()
    {
        MasterSceneController.Instance.MainCamera = this;
        Camera = GetComponent<Camera>();
        Transform = transform;
        Transform.position = defaultPosition;
        // Half-extents of an orthographic view: size 5 at aspect 1.6 gives (8, 5); LeftBound and
        // RightBound use x.
        Radius = new Vector2(Camera.orthographicSize * Camera.aspect, Camera.orthographicSize);
        lateUpdaters = new List<System.Collections.IEnumerator>();
    }

    private void LateUpdate()
    {
        Vector3 newCamPos = Transform.position;
        Vector3 prevCamPos = Transform.position;
        Vector3 targetPos = target.Transform.position;
        Vector3 viewportPosWorl = Camera.ViewportToWorldPoint(target.ViewportPosition);
        // Gap from the viewport point to the camera centre; adding it to the target's x puts the
        // target at that point. Only x changes.
        Vector3 offset = (newCamPos - viewportPosWorl);
        newCamPos.x = targetPos.x + offset.x;
        if (PlayerFlags.Dead)
        {
            CurrentSpeed = 0;
        }
        else
        {
            // Units per second, e.g. a 2-unit move in a 0.02 s frame gives 100.
            CurrentSpeed = Mathf.Abs(newCamPos.x - prevCamPos.x) / Time.deltaTime;
        }
        Transform.position = newCamPos;

       // Iterates backwards so RemoveAt does not skip the next element.
       for (int f = lateUpdaters.Count - 1; f >= 0; f--)
        {
            if (!lateUpdaters[f].MoveNext())
            {
                lateUpdaters.RemoveAt(f);
            }
        }
    }

    public void ManualReset()
    {
        CurrentSpeed = 0;
        Transform.position = defaultPosition;
    }

    public void RemoveLateUpdater(System.Collections.IEnumerator enumerator)
    {
        lateUpdaters.Remove(enumerator);
    }

    private void Start()
    {
        ManualReset();
    }
}
