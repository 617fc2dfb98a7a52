/*
 * Runs a zone entity that waits until MainCamera.RightBound passes the left edge of leftRenderer.
 * It then sweeps in from off-screen right to past the left edge, flips its sprite, and settles to
 * trail the camera at a fixed viewport x. Each sweep is an enumerator registered with MainCamera
 * as a late updater. It recomputes world x from a viewport point every frame, while y and z keep
 * the values read when the sweep began. Release either stops at once or first plays an exit sweep
 * to the left.
 */
using UnityEngine;
using System.Collections;

public class Kraken : ZoneEntity
{
	private Camera Camera { get; set; }
	
	[SerializeField]
	private Renderer leftRenderer;
	
	[SerializeField]
	private Renderer rightRenderer;
	
	/// <summary>
	/// World-space x of leftRenderer's left edge, which Wait compares against
	/// MainCamera.RightBound.
	/// </summary>
	private float LeftBound { get { return leftRenderer.bounds.min.x; } }
	private float RightBound { get { return rightRenderer.bounds.max.x; } }
	
	[SerializeField]
	private GameObject spriteRoot;
	
	[SerializeField]
	private float firstPassSpeed = 1f;
	
	[SerializeField]
	private float followingSpeed = 1f;
	
	/// <summary>
	/// Kept so Release can remove these same enumerator instances from MainCamera's late updaters.
	/// </summary>
	private IEnumerator followEnumerator;
	private IEnumerator delayedReleaseEnumerator;
	
	public override void Activate ()
	{
		base.Activate ();
		
		// Started by name so Release can stop it with StopCoroutine("Wait").
		StartCoroutine("Wait");
	}

	protected override void Awake ()
	{
		base.Awake ();

		Camera = MainCamera.Camera;
	}
	
	private IEnumerator DelayedRelease()
	{
		// Only Follow's second phase sets a negative x scale, so this branch runs when the entity
		// is already trailing and exits at followingSpeed. Otherwise the exit uses firstPassSpeed.
		if(spriteRoot.transform.localScale.x < 0f)
		{
			Camera camera = MainCamera.Camera;
			
			Vector3 viewportOrigin = camera.WorldToViewportPoint(transform.position);
			Vector3 viewportDestination = new Vector3(-0.4f, 0f, 0f);
			
			Vector3 originalPosition = transform.position;
			Vector3 worldPosition = camera.ViewportToWorldPoint(viewportOrigin);
			worldPosition.y = originalPosition.y;
			worldPosition.z = originalPosition.z;
			transform.position = worldPosition;
			
			float progress = 0f;
			
			do
			{
				// Progress reaches 1 after about 1/speed seconds; at speed 1 and 60 fps that is
				// about 60 frames. Vector3.Lerp clamps, so any overshoot still lands on the
				// destination.
				progress += followingSpeed * Time.deltaTime;
				
				Vector3 viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);
				worldPosition = camera.ViewportToWorldPoint(viewportPosition);
				worldPosition.y = originalPosition.y;
				worldPosition.z = originalPosition.z;
				transform.position = worldPosition;
				
				yield return null;
			}
			while(progress < 1f);
		}
		else
		{
			Camera camera = MainCamera.Camera;
			
			Vector3 viewportOrigin = camera.WorldToViewportPoint(transform.position);
			Vector3 viewportDestination = new Vector3(-0.4f, 0f, 0f);
			
			Vector3 originalPosition = transform.position;
			Vector3 worldPosition = camera.ViewportToWorldPoint(viewportOrigin);
			worldPosition.y = originalPosition.y;
			worldPosition.z = originalPosition.z;
			transform.position = worldPosition;
			
			float progress = 0f;
			
			do
			{
				progress += firstPassSpeed * Time.deltaTime;
				
				Vector3 viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);
				worldPosition = camera.ViewportToWorldPoint(viewportPosition);
				worldPosition.y = originalPosition.y;
				worldPosition.z = originalPosition.z;
				transform.position = worldPosition;
				
				yield return null;
			}
			while(progress < 1f);
		}
		
		// Calls the base directly, because calling this override would start another
		// DelayedRelease.
		base.Release(false);
	}
	
	private IEnumerator Follow()
	{
		Camera camera = MainCamera.Camera;
		
		// Viewport x 1.5 is half a screen right of view, and -0.4 is just past the left edge.
		Vector3 viewportOrigin = new Vector3(1.5f, 0f, 0f);
		Vector3 viewportDestination = new Vector3(-0.4f, 0f, 0f);
		
		Vector3 originalPosition = transform.position;
		Vector3 worldPosition = camera.ViewportToWorldPoint(viewportOrigin);
		worldPosition.y = originalPosition.y;
		worldPosition.z = originalPosition.z;
		transform.position = worldPosition;
		
		spriteRoot.transform.SetLocalScale(0.5f, 0.5f, 1f);
		spriteRoot.transform.SetLocalY(50f);
		spriteRoot.SetActive(true);
		
		float progress = 0f;
		
		do
		{
			progress += firstPassSpeed * Time.deltaTime;
			
			Vector3 viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);
			worldPosition = camera.ViewportToWorldPoint(viewportPosition);
			worldPosition.y = originalPosition.y;
			worldPosition.z = originalPosition.z;
			transform.position = worldPosition;
			
			yield return null;
		}
		while(progress < 1f);
		
		// The mirrored x scale is the sign DelayedRelease checks.
		spriteRoot.transform.SetLocalScale(-1f, 1f, 1f);
		spriteRoot.transform.SetLocalY(0f);
		
		progress = 0f;
		viewportOrigin = viewportDestination;
		viewportDestination = new Vector3(0.15f, 0f, 0f);
		
		// Never ends on its own; only Release removing it from the late updaters stops it. After
		// progress passes 1, the entity stays at viewport x 0.15 as the camera moves.
		do
		{
			progress += followingSpeed * Time.deltaTime;
			
			Vector3 viewportPosition = Vector3.Lerp(viewportOrigin, viewportDestination, progress);
			worldPosition = camera.ViewportToWorldPoint(viewportPosition);
			worldPosition.y = originalPosition.y;
			worldPosition.z = originalPosition.z;
			transform.position = worldPosition;
			
			yield return null;
		}
		while(true);
	}
	
	public override void Release (bool force = false)
	{
		// Both paths stop the waiting and following first.
		StopCoroutine("Wait");
		
		MainCamera.RemoveLateUpdater(followEnumerator);
		
		if(force)
		{
			MainCamera.RemoveLateUpdater(delayedReleaseEnumerator);
			base.Release(false);
		}
		else
		{
			delayedReleaseEnumerator = DelayedRelease();
			MainCamera.AddLateUpdater(delayedReleaseEnumerator);
		}
	}
	
	private IEnumerator Wait()
	{
		spriteRoot.SetActive(false);
		
		while(true)
		{
			// Checked once per frame until true.
			if(MainCamera.RightBound > LeftBound) break;
			yield return null;
		}
		
		followEnumerator = Follow();
		MainCamera.AddLateUpdater(followEnumerator);
	}
}
