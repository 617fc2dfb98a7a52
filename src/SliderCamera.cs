/*
 * Drives a secondary scrolling camera over a list of items. Start scales its viewport height and
 * orthographic size by the aspect ratio, SetItemCollider fits the camera into the list's vertical
 * extent, and FollowMouse drags it with the pointer until StopFollowing. Each status toggle hides
 * the item list while its message object shows. SetItemCollider and FollowMouse need Start to have
 * set the main camera, and the toggles need SetItemCollider to have run.
 */
using UnityEngine;
using System.Collections;

public class SliderCamera : MonoBehaviour
{
    private Camera mainCamera;
    private Vector3 startPosition;
    private Vector3 offset;
    private BoxCollider itemCollider;
    private float upperBound;
    private float lowerBound;

    [SerializeField]
    private GameObject insufficient;

    [SerializeField]
    private GameObject itemBought;

    [SerializeField]
    private GameObject loading;

    [SerializeField]
    private GameObject couldNotConnect;

    public Camera Camera { get; private set; }

    public Transform Transform { get; private set; }

    private void Awake()
    {
        Camera = camera;
        Transform = transform;
    }

    private IEnumerator Follow()
    {
        while (true)
        {
            var mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            var position = Transform.position;
            position.y = mousePosition.y - offset.y;
            // Mirrors the position about the drag start (2·start − position), so the view moves
            // opposite the pointer: with start y 5 and the pointer down 1, y goes to 4 and then to
            // 6.
            position += (position - startPosition) * -2;
            position.y = Mathf.Clamp(position.y, lowerBound, upperBound);
            Transform.position = position;
            yield return null;
        }
    }

    public void FollowMouse()
    {
        startPosition = Transform.position;
        // The offset stops the camera from jumping to the pointer when a drag begins.
        offset = mainCamera.ScreenToWorldPoint(Input.mousePosition) - startPosition;
        // Stopping by name first keeps two Follow loops from running at once.
        StopCoroutine("Follow");
        StartCoroutine("Follow");
    }

    public void SetCouldNotConnectActive(bool active)
    {
        itemCollider.gameObject.SetActive(!active);
        couldNotConnect.SetActive(active);
    }

    public void SetItemCollider(Transform contentPane, BoxCollider collider)
    {
        itemCollider = collider;
        var viewportPosition = mainCamera.WorldToViewportPoint(contentPane.position);
        var cameraRect = Camera.rect;
        // Centres the camera's viewport vertically on the content pane's viewport height.
        cameraRect.y = viewportPosition.y - cameraRect.height * 0.5f;
        Camera.rect = cameraRect;
        // Insetting each bound by orthographicSize, half the view height, keeps the whole view
        // inside the collider.
        upperBound = itemCollider.bounds.max.y - Camera.orthographicSize;
        lowerBound = itemCollider.bounds.min.y + Camera.orthographicSize;
        Transform.SetY(Mathf.Clamp(Transform.position.y, lowerBound, upperBound));
    }

    public void SetInsufficientFundsActive(bool active)
    {
        itemCollider.gameObject.SetActive(!active);
        insufficient.SetActive(active);
    }

    public void SetItemBoughtActive(bool active)
    {
        itemCollider.gameObject.SetActive(!active);
        itemBought.SetActive(active);
    }

    public void SetLoadingActive(bool active)
    {
        itemCollider.gameObject.SetActive(!active);
        loading.SetActive(active);
    }

    public void StopFollowing()
    {
        StopCoroutine("Follow");
    }

    // Use this for initialization
    private void Start()
    {
        mainCamera = MenuSceneController.Instance.MainSceneCamera;
        var cameraRect = Camera.rect;
        cameraRect.height *= Settings.RelativeAspectRatio;
        Camera.rect = cameraRect;
        Camera.orthographicSize *= Settings.RelativeAspectRatio;
    }
}
