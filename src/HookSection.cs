/*
 * Turns the shared hook-zone camera flag on or off when something enters this object's trigger.
 */
using UnityEngine;

public class HookSection : MonoBehaviour
{
	/// <summary>
	/// Resets the flag on load so the flag does not stay on from earlier play.
	/// </summary>
	private void Awake()
	{
		PlayerFlags.HookZoneCamera = false;
	}

	private void OnTriggerEnter()
	{
		// Only an object named exactly "HookZoneStart" turns the flag on; any other name turns it
		// off.
		if (base.gameObject.name == "HookZoneStart")
		{
			PlayerFlags.HookZoneCamera = true;
		}
		else
		{
			PlayerFlags.HookZoneCamera = false;
		}
	}
}
