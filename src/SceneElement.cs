/*
 * Marks a prefab with an optional spawn pivot that RandomSceneElement aligns to its own pivot.
 */
using UnityEngine;

public class SceneElement : MonoBehaviour
{
	[SerializeField]
	private Transform spawnPivot;

	public Transform SpawnPivot
	{
		get
		{
			return this.spawnPivot;
		}
	}
}
