using System;
using UnityEngine;

/// <summary>
/// Swaps in one random candidate prefab as its child, again on each reset, so track segments look
/// different each time.
/// </summary>
public class RandomSceneElement : MonoBehaviour, IResettable
{
	[SerializeField]
	private Transform spawnPivot;

	[SerializeField]
	private Transform[] candidates;

	[SerializeField]
	private bool interactible = true;

	/// <summary>
	/// Moves the spawned object so its SpawnPivot lands on this element's pivot; with no
	/// SceneElement or pivot it is simply placed at this transform.
	/// </summary>
	private void AlignPivots(Transform transform)
	{
		SceneElement sceneElement = transform.GetComponent<SceneElement>();
		if (sceneElement != null && sceneElement.SpawnPivot != null)
		{
			Vector3 position = sceneElement.SpawnPivot.position;
			Vector3 b = this.spawnPivot.position - position;
			transform.position += b;
		}
		else
		{
			transform.position = base.transform.position;
		}
	}

	/// <summary>
	/// Colliders are turned off so a non-interactive element is decoration only.
	/// </summary>
	private void DisableColliders(Transform transform)
	{
		Collider[] componentsInChildren = transform.GetComponentsInChildren<Collider>();
		Collider[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Collider collider = array[i];
			collider.enabled = false;
		}
	}

	private void Initialize()
	{
		Transform transform = this.SpawnRandom();
		if (transform != null)
		{
			if (!this.interactible)
			{
				this.DisableColliders(transform);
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
		// Only child 0 is removed, on the premise that the single spawned candidate is the only
		// child. DestroyImmediate frees it before the new one spawns.
		if (base.transform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(base.transform.GetChild(0).gameObject);
		}
		this.Initialize();
	}

	private Transform SpawnRandom()
	{
		if (this.candidates.Length > 0)
		{
			int num = UnityEngine.Random.Range(0, this.candidates.Length);
			Transform prefab = this.candidates[num];
			Transform transform = prefab.InstantiatePrefab(base.transform, default(Vector3));
			// A nested RandomSceneElement would randomize itself, so it is refused, but the
			// spawned instance is still left in place.
			RandomSceneElement component = transform.GetComponent<RandomSceneElement>();
			if (component != null)
			{
				Debug.LogError("Candidate for RandomSceneElement " + this + " is also a RandomSceneElement");
				return null;
			}
			this.AlignPivots(transform);
			// Forces X scale to 1, undoing any flip inherited from the prefab.
			transform.SetLocalScaleX(1f);
			transform.gameObject.SetActive(true);
			transform.gameObject.layer = base.gameObject.layer;
			// This object's own renderer acts as the placeholder; it is hidden once a real
			// candidate is shown.
			base.renderer.enabled = false;
			return transform;
		}
		string text = "No candidates found for RandomSceneElement: " + this;
		text = text + " on " + this + ", child of " + base.transform.parent;
		Debug.LogWarning(text);
		return null;
	}

	private void Start()
	{
		this.Register();
		this.ManualReset();
	}
}
