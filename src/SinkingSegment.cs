/*
 * A fall segment that, after each activation, reports the chassis's first trigger entry to the
 * player controller and plays a splash in its serialized colour if that collision is accepted.
 */
using UnityEngine;

public class SinkingSegment : FallSegment
{
	private PlayerController playerController;

	private Chassis chassis;

	/// <summary>
	/// Activate sets this and the first chassis hit clears it, so each activation reports at most
	/// one collision.
	/// </summary>
	private bool canTrigger;

	[SerializeField]
	private Color color;

	[SerializeField]
	private AudioType audioType;

	public AudioType AudioType
	{
		get
		{
			return audioType;
		}
	}

	public override void Activate()
	{
		base.Activate();
		canTrigger = true;
	}

	private void OnTriggerEnter(Collider collider)
	{
		if (canTrigger && chassis.Transform == collider.transform)
		{
			canTrigger = false;
			if (playerController.CollideWith(this))
			{
				chassis.Splash.Play(color);
			}
		}
	}

	protected override void Start()
	{
		base.Start();
		playerController = MasterSceneController.Instance.PlayerController;
		chassis = MasterSceneController.Instance.Chassis;
	}
}
