using UnityEngine;

public static class ComponentExtension
{
	/// <summary>
	/// Same as the GameObject form, for a prefab referenced by one of its components; returns that
	/// component on the copy.
	/// </summary>
	public static T InstantiatePrefab<T>(this T prefab, Transform parent, Vector3 localPosition = default(Vector3)) where T : Component
	{
		GameObject instance = prefab.gameObject.InstantiatePrefab(parent, localPosition);
		return instance.GetComponent<T>();
	}

	/// <summary>
	/// The nearest TrackSegment on this object or above it, or null.
	/// </summary>
	public static TrackSegment FindTrackSegmentParent(this Component component)
	{
		Transform current = component.transform;
		while (current != null)
		{
			TrackSegment segment = current.GetComponent<TrackSegment>();
			if (segment != null)
			{
				return segment;
			}
			current = current.parent;
		}
		return null;
	}
}
