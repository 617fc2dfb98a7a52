/*
 * Creates tally Soul instances under root up front and hands them out first in, first out.
 * Initialize must run first, since it builds both collections. ManualReset refills the queue from
 * the full list and resets every soul again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoulPool
{
	[SerializeField] private Soul prefab;
	[SerializeField] private Transform root;
	[SerializeField] private int tally = 100;

	private List<Soul> elements;
	private Queue<Soul> elementQueue;


	public void AddSoul(Soul soul)
	{
		elementQueue.Enqueue(soul);
		soul.ManualReset();
	}


	public Soul GetSoul()
	{
		// An empty queue logs an error and returns null, so callers must handle null.
		if(elementQueue.Count > 0)
			return elementQueue.Dequeue();
		
		Debug.LogError("Not enough souls in soul pool!");
		return null;
	}



	public void Initialize()
	{
		elements = new List<Soul>(tally);
		elementQueue = new Queue<Soul>(tally);

		// With no prefab, both collections stay empty and every GetSoul returns null.
		if(prefab == null)
		{
			Debug.LogError("Soul prefab is missing on: " + this);
			return;
		}

		for(int i = 0; i < tally; i++)
		{
			Soul soul = prefab.InstantiatePrefab<Soul>(root);
			soul.transform.SetZ(5f);

			AddSoul(soul);

			elements.Add(soul);
		}
	}


	public void ManualReset()
	{
		elementQueue.Clear();

		foreach(Soul soul in elements)
			AddSoul(soul);
	}
}
