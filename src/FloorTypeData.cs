using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How long a floor type lasts and what may follow it (FloorTypeExtension.GetRandomCandidate).
/// </summary>
[Serializable]
public class FloorTypeData
{
	[SerializeField]
	private int minimumIterations;

	[SerializeField]
	private int maximumIterations;

	[SerializeField]
	private List<FloorType> transitionCandidates;

	public int MinimumIterations
	{
		get { return minimumIterations; }
		set { minimumIterations = value; }
	}

	public int MaximumIterations
	{
		get { return maximumIterations; }
	}

	public List<FloorType> TransitionCandidates
	{
		get { return transitionCandidates; }
	}
}
