// Stand-in for FX Maker's NcEffectBehaviour, the base of its effect scripts: the speed-change members its subclasses use.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	// Called when the effect's playback speed changes; bRuntime is true for changes while playing.
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }

	// Passes a runtime speed change to every effect script on the target and its children.
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		if (target == null) return;
		foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
			effect.OnUpdateEffectSpeed(fSpeedRate, true);
	}
}
