/*
 * A destructible angel shield. Drop makes it fall to a quarter of the viewport height, land and
 * only then become collidable. Wrecking it starts Collect, which runs Die (slide and fade out) and
 * spawns souls shortly after. Activate and ManualReset undo the changes made by Fall and Die.
 */
using System.Collections;
using UnityEngine;

public class TrainAngelShield : Destructible
{
	[SerializeField]
	private Vector3 destination;
	[SerializeField]
	private Transform angel;

	private Animator angelAnimator;

	private SpriteRenderer angelRenderer;

	private Color defaultAngelColor;

	private Vector3 defaultAngelPosition;

	private Vector3 defaultRootPosition;

	[SerializeField]
	private float fallingSpeed = 1f;

	[SerializeField]
	private SpriteRenderer legs;

	[SerializeField]
	private SpriteRenderer crater;

	[SerializeField]
	private GameObject shield;

	[SerializeField]
	private ControlledMaterialAnimator dust;

	private Transform parent;

	private MainCamera mainCamera;

	/// <summary>
	/// This is the running Fall iterator, registered with the main camera. It is kept so that
	/// Activate, ManualReset and a forced Release can unregister it.
	/// </summary>
	private IEnumerator fallEnumerator;

	private BoxCollider Collider
	{
		get;
		set;
	}

	public override void Activate()
	{
		base.Activate();
		if (fallEnumerator != null)
		{
			// A fall left over from an earlier use is unregistered before the state is restored.
			mainCamera.RemoveLateUpdater(fallEnumerator);
		}
		// Collision stays off until Fall lands and turns it back on.
		CanCollide = false;
		CanDrop = true;
		Collider.enabled = false;
		angelRenderer.color = defaultAngelColor;
		legs.enabled = true;
		crater.enabled = false;
		shield.SetActive(true);
		dust.gameObject.SetActive(false);
		angelAnimator.Play(SpriteAnimationType.Laughing.GetValue());
		Transform.SetZ(defaultRootPosition.z);
	}

	protected override void Awake()
	{
		base.Awake();
		angelAnimator = angel.GetComponent<Animator>();
		angelRenderer = angel.GetComponent<SpriteRenderer>();
		defaultAngelColor = angelRenderer.color;
		defaultAngelPosition = angel.localPosition;
		mainCamera = MasterSceneController.Instance.MainCamera;
		Collider = GetComponent<BoxCollider>();
		// The parent is recorded here and assigned back to the transform during Fall.
		parent = Transform.parent;
		// The starting position is stored so that Activate can undo the z offset that Fall
		// applies.
		defaultRootPosition = Transform.position;
	}

	private IEnumerator Collect()
	{
		StartCoroutine("Die");
		// Die runs as its own coroutine, so souls spawn 0.25 s into the death animation while the
		// fade continues.
		yield return new WaitForSeconds(0.25f);
		SpawnSouls(angel);
	}

	private IEnumerator Die()
	{
		float progress = 0f;
		Color angelColor = angelRenderer.color;
		crater.enabled = false;
		legs.enabled = false;
		angelAnimator.Play(SpriteAnimationType.Dying.GetValue());
		Singleton<SoundManager>.Instance.Play(AudioType.BossDead, 1f);
		do
		{
			angel.Translate(Time.deltaTime * 1300f, 0f, 0f);
			// At 0.75 per second the alpha falls from 1 to 0 in about 1.33 s, while the angel
			// moves 1300 units per second along its local x.
			progress += 0.75f * Time.deltaTime;
			angelColor.a = 1f - progress;
			angelRenderer.color = angelColor;
			yield return null;
		}
		while (progress < 1f);
	}

	public override void Drop()
	{
		if (CanDrop)
		{
			// Fall is advanced by the camera's late-updater list, not by StartCoroutine, so
			// StopCoroutine cannot end it. It has to be removed with RemoveLateUpdater.
			fallEnumerator = Fall();
			mainCamera.AddLateUpdater(fallEnumerator);
		}
	}

	private IEnumerator Fall()
	{
		angelAnimator.Play(SpriteAnimationType.Falling.GetValue());
		Singleton<SoundManager>.Instance.Play(AudioType.AngelShieldFalling, 1f);
		// The falling animation plays for two frames before the shield detaches.
		yield return null;
		yield return null;
		Transform.parent = parent;
		shield.SetActive(false);
		legs.enabled = false;
		Camera camera = mainCamera.Camera;
		// Only the viewport y moves, from its start to 0.25, and x stays fixed. The origin is
		// converted back to world space and the angel's z is kept, so the first frame does not
		// jump.
		Vector3 viewportOrigin = camera.WorldToViewportPoint(Transform.position);
		Vector3 viewportDestination = viewportOrigin;
		viewportDestination.y = 0.25f;
		Transform.SetZ(defaultRootPosition.z - 10f);
		float z = angel.position.z;
		Vector3 worldPosition = camera.ViewportToWorldPoint(viewportOrigin);
		worldPosition.z = z;
		angel.position = worldPosition;
		float progress = 0f;
		do
		{
			// Vector3.Lerp clamps progress at 1. With a fallingSpeed of 1 the drop takes about one
			// second, and with 0.5 about two.
			progress += fallingSpeed * Time.deltaTime;
			Vector3 viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);
			worldPosition = camera.ViewportToWorldPoint(viewportPosition);
			worldPosition.z = z;
			angel.position = worldPosition;
			yield return null;
		}
		while (progress < 1f);
		Vector3 angelPosition = angel.localPosition;
		angelAnimator.Play(SpriteAnimationType.Impact.GetValue());
		Singleton<SoundManager>.Instance.Play(AudioType.AngelShieldImpact, 1f);
		yield return null;
		yield return null;
		dust.Play();
		// The collider is moved to the landing spot, 150 units left of the angel at the same
		// height, and enabled two frames after impact.
		Vector3 colliderPosition = Collider.center;
		colliderPosition.x = angelPosition.x - 150f;
		colliderPosition.y = angelPosition.y;
		Collider.center = colliderPosition;
		Collider.enabled = true;
		CanCollide = true;
		shield.SetActive(true);
		legs.enabled = true;
		crater.enabled = true;
	}

	public override void ManualReset()
	{
		base.ManualReset();
		// Die moves the angel along its local x, so its original local position is restored here.
		angel.localPosition = defaultAngelPosition;
		mainCamera.RemoveLateUpdater(fallEnumerator);
		StopCoroutine("Collect");
		StopCoroutine("Die");
	}

	protected override void OnWreckFailed()
	{
		angelAnimator.Play(SpriteAnimationType.Laughing.GetValue());
		Singleton<SoundManager>.Instance.Play(AudioType.DevilLaugh03, 1f);
	}

	public override void Release(bool force)
	{
		base.Release(force);
		if (force)
		{
			// A Release that is not forced leaves a running fall registered.
			mainCamera.RemoveLateUpdater(fallEnumerator);
		}
	}

	protected override void Wreck()
	{
		base.Wreck();
		StartCoroutine("Collect");
	}
}
