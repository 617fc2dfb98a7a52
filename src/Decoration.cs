using UnityEngine;

/// <summary>
/// Floor entity replicas that act as non-collectible items to the
/// floor entity pool.
/// </summary>
public class Decoration : FloorEntity {

	protected override void Awake() {
		base.Awake();
		
		// Only instances flagged AddToPool start out available in the pool.
		if (AddToPool) {
			TrackManager.DecorationPool.Add(this);
		}
	}

	/// <summary>
	/// Releasing just returns this decoration to its pool.
	/// </summary>
	public override void Release(bool force = false) {
		TrackManager.DecorationPool.Add(this);
	}

}
