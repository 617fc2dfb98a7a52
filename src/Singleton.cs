/*
 * Keeps one live instance per component type and discards duplicates when they wake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	protected virtual void Awake()
	{
		if (Instance != null && Instance != this)
		{
			// Destroy takes effect only later in the frame, so disabling the component stops it
			// from running until it is removed.
			Object.Destroy(base.gameObject);
			base.enabled = false;
			return;
		}
		Instance = (T)(object)this;
	}
}
