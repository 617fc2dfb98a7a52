using UnityEngine;

/// <summary>
/// Zone the grapple can hook onto. It sits on a floor piece, which takes it from the hookable pool
/// while the piece is laid, so Grapple finds it among the pool's active elements.
/// </summary>
public class HookableZone : TrackElement
{
	[SerializeField] private SphereCollider zone;
	[SerializeField] private Transform hookablePoint;
	[SerializeField] private bool hookableWhileGrounded;


	public SphereCollider Zone => zone;


	public Transform HookablePoint => hookablePoint;


	public bool HookableWhileGrounded => hookableWhileGrounded;


	protected override void Awake()
	{
		base.Awake();

		if(AddToPool)
			TrackManager.HookablePool.Add(this);
	}


	protected override void InitializePoolKeys()
	{
		// Never drawn by key: its floor piece takes it with Pool.Get.
		Keys = new ZoneFloorPair[0];
	}


	public override void Release(bool force = false)
	{
		TrackManager.HookablePool.Add(this);
	}
}
