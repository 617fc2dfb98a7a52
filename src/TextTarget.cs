/*
 * A floor entity that, once activated, checks each frame whether the chassis has reached its
 * trigger pivot's x, then shows its serialized text through the shared screen text if text targets
 * are enabled. It adds itself to the text target pool on Release, and also in Awake when AddToPool
 * is set.
 */
using UnityEngine;

public class TextTarget : FloorEntity
{
	private ScreenText screenText;

	[SerializeField]
	private string text;

	[SerializeField]
	private SpriteAnimationType animationType;

	[SerializeField]
	private float fadeDelay;

	[SerializeField]
	private Vector3 viewportPosition;

	[SerializeField]
	private Transform triggerPivot;

	[SerializeField]
	private bool fade = true;

	private Animator animator;

	private SpriteRenderer spriteRenderer;

	private Chassis chassis;

	/// <summary>
	/// If no pivot is assigned, the entity's own position is used.
	/// </summary>
	public Vector3 TriggerPivot
	{
		get
		{
			if (triggerPivot == null)
			{
				return Transform.position;
			}
			return triggerPivot.position;
		}
	}

	public override void Activate()
	{
		base.Activate();
		// The previous wait is stopped first, so activating again never leaves two waits running
		// that would both show the text.
		StopCoroutine("Wait");
		StartCoroutine("Wait");
	}

	protected override void Awake()
	{
		base.Awake();
		if (AddToPool)
		{
			TrackManager.TextTargetPool.Add(this);
		}
	}

	/// <summary>
	/// This ignores force and hands the entity straight back to the text target pool.
	/// </summary>
	public override void Release(bool force)
	{
		TrackManager.TextTargetPool.Add(this);
	}

	protected override void Start()
	{
		base.Start();
		screenText = MasterSceneController.Instance.GUIData.ScreenText;
		animator = GetComponentInChildren<Animator>();
		spriteRenderer = animator != null ? animator.GetComponent<SpriteRenderer>() : null;
		chassis = MasterSceneController.Instance.Chassis;
	}

	private void Trigger()
	{
		if (PlayerFlags.TextTargetsEnabled)
		{
			screenText.SetText(text, viewportPosition, animator, animationType, spriteRenderer, fade, fadeDelay);
		}
	}

	/// <summary>
	/// The do-while yields before its first check, so the text appears no earlier than the frame
	/// after activation.
	/// </summary>
	private System.Collections.IEnumerator Wait()
	{
		do
		{
			yield return null;
		}
		while (chassis.Transform.position.x < TriggerPivot.x);
		Trigger();
	}
}
