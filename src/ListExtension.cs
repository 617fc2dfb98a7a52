using System.Collections.Generic;
using UnityEngine;

public static class ListExtension
{
	/// <summary>
	/// Returns the default value for an empty list. With remove set, the picked item is taken out
	/// of the list.
	/// </summary>
	public static T GetRandom<T>(this IList<T> list, bool remove = false)
	{
		if (list.Count == 0)
		{
			return default(T);
		}
		int index = Random.Range(0, list.Count);
		T item = list[index];
		if (remove)
		{
			list.RemoveAt(index);
		}
		return item;
	}
}
