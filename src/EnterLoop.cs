/*
 * On each player entry, hides the loop's culling renderer after two seconds and, once until reset,
 * tells the Loop the player entered.
 */
using UnityEngine;
using System.Collections;

public class EnterLoop : MonoBehaviour {
  [SerializeField]
  private Loop loop;

  private bool triggered;

  [SerializeField]
  GameObject loopCulling;

  private IEnumerator HideCulling() {
    yield return new WaitForSeconds(2);
    loopCulling.renderer.enabled = false;
  }

  void OnTriggerEnter (Collider collider) {
    if (collider.tag == "Player") {
      // This runs on every player entry, even after the Loop was already entered.
      StartCoroutine(HideCulling());
      if (!triggered) {
        triggered = true;
        loop.Enter ();
      }
    }
  }

  public void ManualReset () {
    triggered = false;
  }
}
