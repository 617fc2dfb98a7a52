/*
 * Orbits a stub around its parent on a random axis each time Orbit is called. The sprite is placed
 * at the stub's position with z snapped to ±1, and is scaled by its distance from the local
 * origin.
 */
using UnityEngine;

public class WizardSphere
{
	private Transform stub;

	private Vector3 origin;

	private float speed;

	private float maximumDistance;

	private Vector3 axis;

	public Transform Sprite { get; set; }

	public Rigidbody Rigidbody { get; private set; }

	public WizardSphere(Transform stub, Transform sprite, float speed)
	{
		this.stub = stub;
		origin = stub.localPosition;
		Sprite = sprite;
		// If the stub has a child, its first child replaces the given sprite.
		if (stub.childCount > 0)
		{
			Sprite = stub.GetChild(0);
		}
		this.speed = speed;
		// The stub's starting local distance from zero is used as the reference for scaling.
		maximumDistance = Vector3.Distance(origin, Vector3.zero);
		axis = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
		Rigidbody = sprite.GetComponent<Rigidbody>();
	}

	public void Orbit()
	{
		stub.RotateAround(stub.parent.position, axis, speed * Time.deltaTime);
		Vector3 position = stub.position;
		Sprite.SetPosition(position.x, position.y, (position.z > 0f) ? 1f : (-1f));
		// The scale is 1.5 minus distance divided by maximum distance, clamped to 0.4..1. At a
		// distance of 0 it is clamped to 1, at the maximum it is 0.5, and at twice the maximum it
		// is clamped to 0.4.
		float scale = Mathf.Clamp(1f - Vector3.Distance(Sprite.localPosition, Vector3.zero) / maximumDistance + 0.5f, 0.4f, 1f);
		Sprite.localScale = Vector3.one * scale;
	}
}
