/*
 * Fills its slot in a track segment with one randomly chosen candidate prefab. Start registers the
 * element with its parent TrackSegment and then calls ManualReset. Each ManualReset destroys the
 * previously spawned child and spawns a fresh pick. The pick is placed by its SceneElement spawn
 * pivot, and its colliders are disabled when interactible is false.
 */
using System;
using UnityEngine;

public class RandomSceneElement : MonoBehaviour, IResettable
{
	[SerializeField]
	private Transform spawnPivot;

	[SerializeField]
	private Transform[] candidates;

	[SerializeField]
	private bool interactible = true;

	private void AlignPivots(Transform spawned)
	{
		SceneElement sceneElement = spawned.GetComponent<SceneElement>();
		if (sceneElement != null && sceneElement.SpawnPivot != null)
		{
			// Moves the spawned object so its pivot lands on this element's pivot. With this pivot
			// at (5,0,0) and the candidate's at (6,1,0), the offset is (-1,-1,0).
			Vector3 offset = this.spawnPivot.position - sceneElement.SpawnPivot.position;
			spawned.position += offset;
		}
		else
		{
			// Without a SceneElement pivot, the candidate's origin is placed at this element's
			// position.
			spawned.position = base.transform.position;
		}
	}

	private void DisableColliders(Transform spawned)
	{
		foreach (Collider collider in spawned.GetComponentsInChildren<Collider>())
		{
			collider.enabled = false;
		}
	}

	private void Initialize()
	{
		Transform spawned = this.SpawnRandom();
		if (spawned != null)
		{
			if (!this.interactible)
			{
				this.DisableColliders(spawned);
			}
		}
	}

	public void Register()
	{
		TrackSegment trackSegment = this.FindTrackSegmentParent();
		trackSegment.Register(this);
	}

	public void ManualReset()
	{
		if (base.transform.childCount > 0)
		{
			// DestroyImmediate removes the old child at once, so it is gone before Initialize
			// parents the new one. Only the first child is removed.
			UnityEngine.Object.DestroyImmediate(base.transform.GetChild(0).gameObject);
		}
		this.Initialize();
	}

	private Transform SpawnRandom()
	{
		if (this.candidates.Length > 0)
		{
			// Range with int arguments excludes the upper bound, so the index runs from 0 to
			// Length-1.
			int index = UnityEngine.Random.Range(0, this.candidates.Length);
			Transform prefab = this.candidates[index];
			Transform spawned = prefab.InstantiatePrefab(base.transform, default(Vector3));
			// A candidate that is itself a RandomSceneElement is refused, and null is returned.
			if (spawned.GetComponent<RandomSceneElement>() != null)
			{
				Debug.LogError("Candidate for RandomSceneElement " + this + " is also a RandomSceneElement");
				return null;
			}
			this.AlignPivots(spawned);
			spawned.SetLocalScaleX(1f);
			spawned.gameObject.SetActive(true);
			spawned.gameObject.layer = base.gameObject.layer;
			// This element's own renderer is turned off once a candidate spawns. With no
			// candidates it stays visible.
			base.renderer.enabled = false;
			return spawned;
		}
		string message = "No candidates found for RandomSceneElement: " + this;
		message = message + " on " + this + ", child of " + base.transform.parent;
		Debug.LogWarning(message);
		return null;
	}

	private void Start()
	{
		this.Register();
		this.ManualReset();
	}
}
