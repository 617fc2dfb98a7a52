using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of Soul Relative to the cluster's positions of the souls
/// </summary>
public class SoulCluster : FloorEntity 
{
	[SerializeField]
	private List<Vector3> soulPositions;

	private SoulPool soulPool;
	private List<Soul> souls;

	/// <summary>
	/// Positions of individual souls. Unity inspector will automatically take its own position as its zero location.
	/// Positions are relative.
	/// </summary>
	/// <value>
	/// The soul positions.
	/// </value>
	public List<Vector3> SoulPositions 
	{
		get { return soulPositions; }
	}

	public override void Activate() 
	{
		// Souls are placed at the cluster position plus each relative offset.
		foreach (Vector3 soulPosition in SoulPositions) 
		{
			Soul soul = soulPool.GetSoul();

			// In the case that the pool does not have enough souls, we need to break.
			if (soul == null) 
			{
				break;
			}
			soul.transform.position = transform.position + soulPosition;
			soul.Activate();
			souls.Add(soul);
		}
	}

	protected override void Awake () 
	{
		base.Awake();
		soulPool = TrackManager.SoulPool;
		souls = new List<Soul>(SoulPositions.Count);
		if (AddToPool) 
		{
			TrackManager.SoulClusterPool.Add(this);
		}
	}

	/// <summary>
	/// Returns the cluster to its pool and releases only the souls it actually received.
	/// </summary>
	public override void Release(bool force = false) 
	{
		TrackManager.SoulClusterPool.Add(this);
		foreach(Soul soul in souls) 
		{
			soul.Release();
		}
		souls.Clear();
	}
}
