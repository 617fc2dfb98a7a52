/*
 * Extension helpers that change one component of a Transform's position, scale or rotation, or
 * that act on its children by activity or name.
 */
using UnityEngine;

public static class TransformExtension
{
	public static void SetX(this Transform transform, float x)
	{
		// position returns a struct copy, so the component is changed on the copy and written
		// back; assigning transform.position.x directly does not compile.
		Vector3 position = transform.position;
		position.x = x;
		transform.position = position;
	}

	public static void SetY(this Transform transform, float y)
	{
		Vector3 position = transform.position;
		position.y = y;
		transform.position = position;
	}

	public static void SetZ(this Transform transform, float z)
	{
		Vector3 position = transform.position;
		position.z = z;
		transform.position = position;
	}

	public static void SetLocalX(this Transform transform, float x)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.x = x;
		transform.localPosition = localPosition;
	}

	public static void SetLocalY(this Transform transform, float y)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.y = y;
		transform.localPosition = localPosition;
	}

	public static void SetLocalZ(this Transform transform, float z)
	{
		Vector3 localPosition = transform.localPosition;
		localPosition.z = z;
		transform.localPosition = localPosition;
	}

	public static void SetPosition(this Transform transform, float x, float y, float z)
	{
		transform.position = new Vector3(x, y, z);
	}

	public static void SetLocalScale(this Transform transform, float x, float y, float z)
	{
		transform.localScale = new Vector3(x, y, z);
	}

	public static void SetLocalScaleX(this Transform transform, float x)
	{
		Vector3 localScale = transform.localScale;
		localScale.x = x;
		transform.localScale = localScale;
	}

	public static void SetLocalScaleY(this Transform transform, float y)
	{
		Vector3 localScale = transform.localScale;
		localScale.y = y;
		transform.localScale = localScale;
	}

	public static void SetEulerZ(this Transform transform, float z)
	{
		// eulerAngles is recomputed from the stored rotation, so x and y are written back as Unity
		// reports them (0 to 360), not as they were last set.
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.z = z;
		transform.eulerAngles = eulerAngles;
	}

	public static void SetLocalEulerZ(this Transform transform, float z)
	{
		Vector3 localEulerAngles = transform.localEulerAngles;
		localEulerAngles.z = z;
		transform.localEulerAngles = localEulerAngles;
	}

	/// <summary>
	/// Only the direct children are switched.
	/// </summary>
	public static void SetActiveChildren(this Transform transform, bool active)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Searches every depth below the transform, each child before its own children. Returns null
	/// when no descendant has the name.
	/// </summary>
	public static Transform FindChildByName(this Transform transform, string name)
	{
		// Direct children are checked first, so a child with the name wins over any deeper match.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
		}
		// Each child's whole subtree is then searched in child order: with root → A → B → X and
		// root → C → X, the search enters A first and returns A's X at depth three, not C's X at
		// depth two.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform found = transform.GetChild(i).FindChildByName(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
