using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools components under one or more keys each; an element leaves every key list when taken and
/// rejoins them on Add, so it is never handed out twice.
/// </summary>
public class Pool<TElement, TKey> where TElement : Component, IPoolElement<TKey>
{
	private Dictionary<TKey, List<TElement>> elementByKey;
	private Dictionary<int, List<TElement>> elementsByMinimumTransitions;
	private FloorGenerator floorGenerator;


	public Pool()
	{
		Elements = new List<TElement>();
		elementByKey = new Dictionary<TKey, List<TElement>>();
		ActiveElements = new List<TElement>();
		elementsByMinimumTransitions = new Dictionary<int, List<TElement>>();

		// The floor generator must already exist, so a pool can only be built once the scene
		// controller and track manager are set up.
		floorGenerator = MasterSceneController.Instance.TrackManager.FloorGenerator;
	}


	public List<TElement> Elements { get; private set; } // May or may not contain active objects.

	public List<TElement> ActiveElements { get; private set; } // List of active elements in no particular order; these are objects that when deactivated will return to the pool.


	public void Add(TElement element)
	{
		element.gameObject.SetActive(false);

		// Elements whose zone-transition minimum is not yet reached are parked by that minimum and
		// stay out of Elements until UpdateZoneTransitions releases them.
		if(floorGenerator.ZoneTransitions < element.MinimumZoneIterations)
		{
			int minimumIterations = element.MinimumZoneIterations;

			if(!elementsByMinimumTransitions.ContainsKey(minimumIterations))
			{
				elementsByMinimumTransitions[minimumIterations] = new List<TElement>();
				elementsByMinimumTransitions[minimumIterations].Add(element);
			}
			else if(!elementsByMinimumTransitions[minimumIterations].Contains(element))
				elementsByMinimumTransitions[minimumIterations].Add(element);

			return;
		}


		if(!Elements.Contains(element))
			Elements.Add(element);

		foreach(TKey key in element.Keys)
		{
			if(!elementByKey.ContainsKey(key))
				elementByKey[key] = new List<TElement>();

			// Returns at the first key that already holds the element, so a repeated Add leaves it
			// in ActiveElements; the key lists are filled in a fixed order.
			if(elementByKey[key].Contains(element))
				return;

			elementByKey[key].Add(element);
		}

		if(ActiveElements.Contains(element))
			ActiveElements.Remove(element);
	}


	/// <summary>
	/// Every key of the element must already have a list, or the lookup throws.
	/// </summary>
	public void Get(TElement element)
	{
		foreach(TKey key in element.Keys)
			elementByKey[key].Remove(element);

		ActiveElements.Add(element);
	}


	public TElement GetRandom(TKey key)
	{
		if(!elementByKey.ContainsKey(key) || elementByKey[key].Count == 0)
			return null;

		// Draws from the key list with the shared GetRandom extension and then strips the element
		// from all its other keys as well.
		TElement element = elementByKey[key].GetRandom(true);

		foreach(TKey localKey in element.Keys)
			elementByKey[localKey].Remove(element);

		ActiveElements.Add(element);

		element.gameObject.SetActive(true);

		return element;
	}


	/// <summary>
	/// Scans every key list and takes the first element of the requested type; returns null when
	/// none is pooled.
	/// </summary>
	public TElement GetSpecific<TSpecificElement>()
	{
		TElement specificElement = null;

		foreach(var elementList in elementByKey.Values)
		{
			foreach(TElement element in elementList)
			{
				if(element is TSpecificElement)
				{
					specificElement = element;
					break;
				}
			}

			if(specificElement != null)
				break;
		}

		if(specificElement != null)
		{
			foreach(TKey key in specificElement.Keys)
				elementByKey[key].Remove(specificElement);

			ActiveElements.Add(specificElement);

			specificElement.gameObject.SetActive(true);
		}

		return specificElement;
	}


	/// <summary>
	/// Call whenever using a Pool<T> and the ActiveElements list is not being used.
	/// Releases elements before clearing the list.
	/// </summary>
	/// <param name="force">If true, we'll call the force version of Release().</param>
	/// <param name="includeInactive">If true, it will release inactive elements too. This could cause more of them to get added to Active Elements during the Release call, 
	///								 so we have to call this again.</param>
	public void ManualReset(bool force = false, bool includeInactive = false)
	{
		if(includeInactive)
		{
			for(int i = Elements.Count - 1; i >= 0; i--)
				Elements[i].Release(force);
		}
		else
		{
			for(int i = ActiveElements.Count - 1; i >= 0; i--)
				ActiveElements[i].Release(force);
		}

		// Iterates backwards because Add below may change Elements while the loop runs.
		for(int i = Elements.Count - 1; i >= 0; i--)
		{
			TElement element = Elements[i];

			// Elements now under their zone minimum go back to the parked lists through Add.
			if(floorGenerator.ZoneTransitions < element.MinimumZoneIterations)
			{
				Elements.RemoveAt(i);

				foreach(TKey key in element.Keys)
					elementByKey[key].Remove(element);

				Add(element);
			}
		}

		ActiveElements.Clear();
	}


	public void UpdateZoneTransitions(int zoneTransitions)
	{
		// Inclusive bound: with zoneTransitions 2, minimums 0, 1 and 2 are all released.
		for(int i = 0; i <= zoneTransitions; i++)
		{
			if(!elementsByMinimumTransitions.ContainsKey(i))
				continue;

			foreach(TElement element in elementsByMinimumTransitions[i])
				Add(element);

			elementsByMinimumTransitions[i].Clear();
		}
	}
}
