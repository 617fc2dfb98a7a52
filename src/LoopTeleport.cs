/*
 * The first trigger entry shifts the chopper 10 units along negative Z, never re-armed.
 */
using UnityEngine;

public class LoopTeleport : MonoBehaviour {
  [SerializeField]
  private Transform chopper;

  private bool triggered;

  public void OnTriggerEnter (Collider collider) {
    if (!triggered) {
      triggered = true;
      chopper.transform.position -= new Vector3 (0, 0, 10);
    }
  }
}
