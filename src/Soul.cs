using UnityEngine;

/// <summary>
/// A Collectible that is taken from and returned to the soul pool.
/// </summary>
public class Soul : Collectible {

	// Reference to the soulPool of the trackManager
	private SoulPool soulPool;
	
	public bool ReleaseAfterCollected { get; set; }
	
	public void Activate() {
		SetOpacity(FullyOpaque);
	}

	protected override void Awake() {
		base.Awake();
		ReleaseAfterCollected = false;
	}
	
	protected override void Collect() {
		base.Collect();
		PlayerController.SoulsCollected += PlayerController.SoulMultiplier;
		// Resetting Collected at once lets the same soul be collected again after being reused
		// from the pool.
		Collected = false;
		
		// A release requested during collection was deferred; it is carried out now.
		if (ReleaseAfterCollected) {
			Release();
		}
	}

	public override void ManualReset() {
		base.ManualReset();
		ReleaseAfterCollected = false;
	}

	private void OnTriggerEnter(Collider collider) {
		if(collider.transform == Chassis.Transform && !Collecting && !Collected && PlayerFlags.CanCollide) {
			Collecting = true;
			Singleton<SoundManager>.Instance.Play(AudioType.Soul, 1f);
		}
	}
	
	/// <summary>
	/// A soul still being collected cannot return to the pool yet, so the release is remembered for
	/// Collect to do.
	/// </summary>
	public void Release() {
		if (!Collecting && !Collected) {
			soulPool.AddSoul(this);
		} else {
			ReleaseAfterCollected = true;
		}
	}

	// Use this for initialization
	protected override void Start () {
		base.Start();
		soulPool = MasterSceneController.Instance.TrackManager.SoulPool;
	}
}
