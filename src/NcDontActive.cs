/*
 * Destroys its own GameObject in Awake, removing any object it sits on.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour {
	void Awake () {
		Destroy(gameObject);
	}
	void OnEnable () {
	}
}
