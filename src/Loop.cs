/*
 * Enter and Exit toggle the player's jump and grapple flags. The loop's own trigger fires once,
 * swapping entry spline for exit spline and hiding the culling renderer. Exit then restores these
 * and re-arms EnterLoop.
 */
using UnityEngine;

public class Loop : MonoBehaviour {
  [SerializeField]
  private Transform culling;

  [SerializeField]
  private GameObject entrySpline;

  [SerializeField]
  private GameObject exitSpline;

  [SerializeField]
  private EnterLoop enterLoop;

  private bool triggered;

  public void Enter () {
    PlayerFlags.CanJump = false;
    PlayerFlags.CanGrapple = false;
  }

  public void Exit () {
    PlayerFlags.CanJump = true;
    PlayerFlags.CanGrapple = true;
    ManualReset ();
  }

  public void OnTriggerEnter (Collider collider) {
    // Unlike EnterLoop, this trigger reacts to any collider, not only the player.
    if (!triggered) {
      triggered = true;
      exitSpline.SetActive (true);
      entrySpline.SetActive (false);
      culling.renderer.enabled = false;
    }
  }

  public void ManualReset () {
    // If this trigger never fired, nothing is restored here and EnterLoop is not re-armed.
    if (triggered) {
      triggered = false;
      exitSpline.SetActive (false);
      entrySpline.SetActive (true);
      culling.renderer.enabled = true;
      enterLoop.ManualReset ();
    }
  }
}
