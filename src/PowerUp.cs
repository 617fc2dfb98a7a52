/*
 * Base class for pickups that float on the floor until the player's chassis touches them. Touching
 * starts a two-second collection sequence, and then the subclass's effect runs. Activate resets
 * the pickup and locks the power-up pool on the floor generator. Collect marks it collected and
 * starts Collection, which freezes the player, plays the collection and morph animations, then
 * restores speed and shows the meter. Deactivate, also wired to player death, and Release both
 * unlock the pool, drop the floor-type lock and return the pickup to TrackManager.PowerUpPool.
 * Collected gates Release, so a collected power-up ignores an unforced release.
 */
using System.Collections;
using UnityEngine;

public abstract class PowerUp : FloorEntity
{
	[SerializeField] private PowerUpCollection collectionPrefab;
	[SerializeField] private PowerUpMeter meterPrefab;
	[SerializeField] private Sprite textSprite;
	[SerializeField] private Transform morphAnimationPrefab;
	[SerializeField] private Transform powerUpRoot;

	/// <summary>
	/// Player speed when collection began; it is written back to CurrentSpeed after the two-second
	/// pause.
	/// </summary>
	private float lastSpeed;


	private PowerUpCollection collectionAnimation;
	private Transform morphAnimation;

	/// <summary>
	/// Local Y captured in Awake; Float snaps back to it on every activation so bobbing starts from
	/// the same height each time the pickup is reused.
	/// </summary>
	private float defaultY;
	[SerializeField] private float duration = 10f;

	public bool Collected { get; set; }


	protected PlayerController PlayerController { get; private set; }


	protected Chassis Chassis { get; private set; }


	protected PowerUpMeter Meter { get; private set; }


	public float Duration => duration;


	public Sprite TextSprite => textSprite;


	protected virtual Collider Collider { get; private set; }


	protected virtual Renderer Renderer { get; private set; }


	public override void Activate()
	{
		base.Activate();

		Collected = false;
		Renderer.enabled = true;
		PlayerFlags.CanCollide = true;

		Collider.enabled = true;

		FloorGenerator.LockPool(PoolType.Powerup);

		StartCoroutine("Float");
	}

    public override void Release(bool force)
	{
		// A collected power-up is ended through Deactivate, so only a forced release tears it down
		// while its effect is running.
		if(!Collected || force)
		{
			// Removing a handler that was never added is a no-op for C# events, so this is fine
			// for a pickup that was never collected.
			PlayerController.GetComponent<DeadMode>().OnPlayerDies -= Deactivate;
			FloorGenerator.UnlockPool(PoolType.Powerup);
			FloorGenerator.RemoveFloorTypeLock(this);

			TrackManager.PowerUpPool.Add(this);

			ReleaseObjects();
		}
	}

	protected virtual void ReleaseObjects()
	{
		if(Meter != null)
			Meter.Die();

    if (collectionAnimation != null)
			collectionAnimation.Destroy();

    if(morphAnimation != null)
			morphAnimation.Destroy();
	}

	protected override void Awake()
	{
		base.Awake();

		Collider = collider;
		Renderer = renderer;

		PlayerController = MasterSceneController.Instance.PlayerController;
		Chassis = MasterSceneController.Instance.Chassis;

		// Kept off until Activate, so a pooled pickup that hasn't been placed can't be triggered.
		Collider.enabled = false;

		if(AddToPool)
			TrackManager.PowerUpPool.Add(this);

		defaultY = transform.localPosition.y;
	}


	protected virtual void Collect()
	{
		Collected = true;
		PlayerFlags.PowerUpOngoing = true;
		PlayerController.CurrentPowerUp = this;
	    StartCoroutine(Collection());
	}


	protected virtual IEnumerator Collection()
	{
		Transform.parent = powerUpRoot;

		Chassis.Rigidbody.isKinematic = true; // Required for explosion to work!

		lastSpeed = PlayerController.CurrentSpeed;

		PlayerController.CurrentSpeed = 0f;
		PlayerController.TargetSpeed = 0f;

		PlayerFlags.CanReceiveInput = false;
		PlayerFlags.ClearInput();

		PlayerFlags.CanCollide = false;


		Transform parent = MasterSceneController.Instance.GUIData.NonGUITextures;

		collectionAnimation = collectionPrefab.InstantiatePrefab<PowerUpCollection>(parent);
		collectionAnimation.Initialize(this);

		// Hiding the trigger and renderer lets the pickup vanish while its animations play
		// elsewhere.
		Collider.enabled = false;

		Renderer.enabled = false;

    morphAnimation = morphAnimationPrefab.InstantiatePrefab<Transform>(this.Chassis.Transform);

    PreCollection ();

		// The meter spawns at x -200 in its parent and is slid to the local origin after the
		// pause.
		Meter = meterPrefab.InstantiatePrefab<PowerUpMeter>(parent, new Vector3(-200, 0f));

		yield return new WaitForSeconds(2f);

    StartCoroutine(Utils.Slide (Meter.transform, Vector3.zero, 5f, 3f, Space.Self));

    // ReleaseObjects repeats these null-checked destroys for a release that arrives during the
    // two-second wait.
    if (collectionAnimation != null)
			collectionAnimation.Destroy();

    if (morphAnimation != null)
			morphAnimation.Destroy();


		Meter.Initialize(this);
		
		PlayerController.CurrentSpeed = lastSpeed;
		PlayerController.TargetSpeed = float.NaN;

		// Subscribes on each collection, so the power-up also ends when the player dies; the handler
		// goes when the power-up ends or is released.
		PlayerController.GetComponent<DeadMode>().OnPlayerDies += Deactivate;

		PlayerFlags.CanCollide = true;
	}


	public virtual void Deactivate()
	{
		// Deactivate is also the OnPlayerDies handler, and it ends in PostDeactivate for the
		// shared teardown.
		Meter.Die(true);
        
		PostDeactivate();
	}


	/// <summary>
	/// Bobs forever. Each leg adds 0.75 per second to the lerp factor, so it moves 100 units in
	/// about 1.33 seconds, then flips the sign. The pickup swings between defaultY and defaultY +
	/// 100.
	/// </summary>
	private IEnumerator Float()
	{
		float offset = 100f;

		transform.SetLocalY(defaultY);

		while(true)
		{
			float time = 0f;
			float origin = transform.localPosition.y;

			do
			{
				time += 0.75f * Time.deltaTime;
				transform.SetLocalY(Mathf.Lerp(origin, origin + offset, time));
				yield return null;
			}
			while(time < 1f);

			yield return null;

			offset *= -1;
		}

		// ReSharper disable once FunctionNeverReturns
	}


	public virtual void ForceCollect()
	{
		// Enabled first because Unity cannot start the Collection coroutine on an inactive
		// GameObject.
		gameObject.SetActive(true);
		Collect();
	}


	private void OnTriggerEnter(Collider collider)
	{
		    // Only the chassis collects, never twice, and not after the player has died.
		    if(collider.transform == Chassis.Transform && !Collected && !PlayerFlags.Dead)
		    {
		      Collect();
		    }
	}


	/// <summary>
	/// Shared end-of-effect teardown; overrides should call base so the pool lock is lifted and the
	/// pickup returns to its pool.
	/// </summary>
	protected virtual void PostDeactivate()
	{
		PlayerController.GetComponent<DeadMode>().OnPlayerDies -= Deactivate;
		PlayerFlags.PowerUpOngoing = false;
		PlayerController.CurrentPowerUp = null;
		
		FloorGenerator.UnlockPool(PoolType.Powerup);
		FloorGenerator.RemoveFloorTypeLock(this);

		TrackManager.PowerUpPool.Add(this);
	}


	/// <summary>
	/// Hook that runs after the morph animation spawns and before the meter is created.
	/// </summary>
	protected virtual void PreCollection()
	{

	}
}
