using UnityEngine;

public class ExitLoop : MonoBehaviour {
  [SerializeField]
  private Loop loop;

  [SerializeField]
  GameObject loopCulling;

  public void OnTriggerEnter (Collider collider) {
    loopCulling.renderer.enabled = true;
    // Restores jump and grapple and rearms the loop and entry trigger.
    loop.Exit ();
  }
}
