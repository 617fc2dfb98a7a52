using UnityEngine;

public class ExitLoop : MonoBehaviour {
  [SerializeField]
  private Loop loop;

  [SerializeField]
  GameObject loopCulling;

  public void OnTriggerEnter (Collider collider) {
    // Only the player leaves the loop, as only the player enters it.
    if (collider.tag != "Player") return;
    loopCulling.renderer.enabled = true;
    // Restores jump and grapple and rearms the loop and entry trigger.
    loop.Exit ();
  }
}
