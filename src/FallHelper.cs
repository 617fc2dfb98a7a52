using UnityEngine;

/// <summary>
/// Fall helper marker, kept in its own floor entity pool.
/// </summary>
public class FallHelper : FloorEntity {
	protected override void Awake() {
		base.Awake();
		
		// Only instances flagged AddToPool start out available in the pool.
		if (AddToPool) {
			TrackManager.FallHelperPool.Add(this);
		}
	}

	/// <summary>
	/// Releasing just returns this marker to its pool.
	/// </summary>
	public override void Release(bool force = false) {
		TrackManager.FallHelperPool.Add(this);
	}

}
