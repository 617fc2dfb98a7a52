/*
 * Base for scene roots that switch their object and camera together. Awake records the camera's
 * starting position, which Activate restores through ManualReset. A scene activates itself in
 * Start only when no SceneManager instance exists.
 */
using UnityEngine;

public abstract class SceneController : MonoBehaviour {

	[SerializeField] private Camera mainSceneCamera;
	private Vector3 mainCameraPosition;

	public Camera MainSceneCamera {
		get {
			return mainSceneCamera;
		} 

		set {
			mainSceneCamera = value;
		}
	}

	protected virtual void Awake() {
		mainCameraPosition = mainSceneCamera.transform.position;
	}

	public virtual void Activate() {
		gameObject.SetActive(true);
		mainSceneCamera.gameObject.SetActive(true);

		ManualReset();
	}

	public virtual void Deactivate() {
		gameObject.SetActive(false);
	}

	public virtual void DeactivateCamera() {
		mainSceneCamera.gameObject.SetActive(false);
	}

	public virtual void ManualReset() {
		mainSceneCamera.transform.position = mainCameraPosition;
	}

	protected virtual void Start() {
		if (Singleton<SceneManager>.Instance == null) {
			Activate();
		}
	}
}
