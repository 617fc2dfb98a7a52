using System.Collections;
using UnityEngine;

public static class Utils
{
	/// <summary>
	/// Eases the transform towards destination, covering speed times the remaining distance each
	/// second, until it is within threshold; it then sits on destination. In Space.Self the
	/// destination is a local position.
	/// </summary>
	public static IEnumerator Slide(Transform transform, Vector3 destination, float speed, float threshold, Space space = Space.World)
	{
		Vector3 position = space == Space.Self ? transform.localPosition : transform.position;
		while (Vector3.Distance(position, destination) > threshold)
		{
			position = Vector3.Lerp(position, destination, speed * Time.deltaTime);
			SetPosition(transform, position, space);
			yield return null;
			position = space == Space.Self ? transform.localPosition : transform.position;
		}
		SetPosition(transform, destination, space);
	}

	private static void SetPosition(Transform transform, Vector3 position, Space space)
	{
		if (space == Space.Self)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	/// <summary>
	/// After delay seconds, takes the material's opacity from 1 to 0 (fadeOut) or from 0 to 1 over
	/// duration seconds.
	/// </summary>
	public static IEnumerator Fade(Material material, float duration, bool fadeOut, float delay)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
		for (float time = 0.0f; time < duration; time += Time.deltaTime)
		{
			float opacity = time / duration;
			material.SetOpacity(fadeOut ? 1.0f - opacity : opacity);
			yield return null;
		}
		material.SetOpacity(fadeOut ? 0.0f : 1.0f);
	}
}
