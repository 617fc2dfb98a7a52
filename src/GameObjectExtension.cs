using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtension
{
	public static GameObject FindChildByName(this GameObject gameObject, string name)
	{
		Transform child = gameObject.transform.FindChildByName(name);
		return child != null ? child.gameObject : null;
	}

	/// <summary>
	/// Every component on this object (not its children) that implements T.
	/// </summary>
	public static List<T> GetInterfaces<T>(this GameObject gameObject) where T : class
	{
		List<T> interfaces = new List<T>();
		foreach (Component component in gameObject.GetComponents<Component>())
		{
			T item = component as T;
			if (item != null)
			{
				interfaces.Add(item);
			}
		}
		return interfaces;
	}

	/// <summary>
	/// The copy is parented under parent at the given local position, keeping the prefab's local
	/// rotation and scale.
	/// </summary>
	public static GameObject InstantiatePrefab(this GameObject prefab, Transform parent, Vector3 localPosition = default(Vector3))
	{
		GameObject instance = (GameObject)Object.Instantiate(prefab);
		instance.transform.parent = parent;
		instance.transform.localPosition = localPosition;
		instance.transform.localRotation = prefab.transform.localRotation;
		instance.transform.localScale = prefab.transform.localScale;
		return instance;
	}
}
