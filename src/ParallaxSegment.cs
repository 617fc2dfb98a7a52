/*
 * Reports the left and right x edges of a parallax segment and shifts it so its left edge sits at
 * a given x. Each edge comes from an explicit pivot if one is set, else from a side renderer's
 * bounds, else from the segment's own renderer.
 */
using UnityEngine;

public class ParallaxSegment : MonoBehaviour
{
	[SerializeField]
	private Transform entryPivot;

	[SerializeField]
	private Transform exitPivot;

	[SerializeField]
	private Renderer leftRenderer;

	[SerializeField]
	private Renderer rightRenderer;

	public float EntryPivot
	{
		get
		{
			if (entryPivot != null)
				return entryPivot.position.x;

			if (leftRenderer != null)
				return leftRenderer.bounds.min.x;

			return Renderer.bounds.min.x;
		}
	}

	public float ExitPivot
	{
		get
		{
			if (exitPivot != null)
				return exitPivot.position.x;

			if (rightRenderer != null)
				return rightRenderer.bounds.max.x;

			return Renderer.bounds.max.x;
		}
	}

	private Renderer Renderer
	{
		get;
		set;
	}

	public Transform Transform
	{
		get;
		private set;
	}

	public void Activate()
	{
		return;
	}

	private void Awake()
	{
		Renderer = renderer;
		Transform = transform;
	}

	public void Release()
	{
		return;
	}

	public void Reposition(float cutOff)
	{
		// Worked: an entry edge at 120 with a cut-off of 100 moves the transform left by 20.
		float distance = EntryPivot - cutOff;
		Transform.SetX(Transform.position.x - distance);
	}
}
