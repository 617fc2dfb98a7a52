using UnityEngine;
using System.Collections;

/// <summary>
/// Used for various random characters that reside in the game
/// </summary>
public class Person : MonoBehaviour, IResettable, ITriggerable {

	[SerializeField]
	private float defaultSpeed = 500f;

	[SerializeField]
	private Transform leftBoundary;
	
	[SerializeField]
	private Transform rightBoundary;

	// local positions of the boundaries
	private Vector3 leftBoundaryPosition;
	private Vector3 rightBoundaryPosition;

	[SerializeField]
	private bool random = true;

	[SerializeField]
	private bool oneShot;

	[SerializeField]
	private bool triggered;

	private float lastOffset;

	private Vector3 defaultPos;

	private bool isRunning;
	private bool canRun;

	private void Awake () {
		defaultPos = transform.localPosition;

		// adjust boundaries to be local positions
		leftBoundaryPosition = leftBoundary.localPosition + defaultPos;
		rightBoundaryPosition = rightBoundary.localPosition + defaultPos;
	}

	public void Register() {
		TrackSegment trackSegment = this.FindTrackSegmentParent();
		trackSegment.Register(this);
	}

	/// <summary>
	/// Stops any slide in progress and restarts walking from the start position unless this person
	/// waits for a trigger.
	/// </summary>
	public void ManualReset() {
		StopAllCoroutines();
		transform.localPosition = defaultPos;
		if(!isRunning && canRun && !triggered)
			StartCoroutine(RunForrest ());
	}

	/// <summary>
	/// Loops until oneShot stops it after one leg; each leg picks a new x within the boundaries and
	/// slides there.
	/// </summary>
	IEnumerator RunForrest () {
		Vector3 destination = transform.localPosition;

		for(;;) {

			// calculate random offset to move character to, between L and R boundaries
			float offset;
			// do not execute random if not asked
			if(random) {
				offset = Random.Range(0f, rightBoundaryPosition.x - leftBoundaryPosition.x);
			}
			// random is not set, so bounce left/right
			else {
				// Without random it alternates between the right boundary (full width) and the
				// left boundary (zero offset).
				offset = lastOffset == 0f ? rightBoundaryPosition.x - leftBoundaryPosition.x : 0f;
			}

			lastOffset = offset;

			destination.x = leftBoundaryPosition.x + offset;
			
			// calculating distance is required for constant speed calculation
			float distance = Vector3.Distance(destination, transform.localPosition);
			// rotate the character so it looks towards the destination
			transform.SetLocalScaleX(transform.localPosition.x > destination.x ? -1 : 1);

			// Jitters speed by up to 20 either way; dividing by distance below keeps travel speed
			// about constant whatever the leg length.
			float speed = Random.Range(-20f, 20f) + defaultSpeed;

			yield return StartCoroutine(Utils.Slide(transform, destination, speed / distance, 3f, Space.Self));			
			
			if(oneShot) {
				break;
			}
			
		}
	}

	/// <summary>
	/// Registering with the track segment must happen here, after every Awake, so the segment can
	/// reset and trigger this person.
	/// </summary>
	private void Start () {
		Register();
		canRun = true;
		if(!isRunning && canRun && !triggered)
			StartCoroutine(RunForrest ());
	}

	/// <summary>
	/// Only triggered persons start here; untriggered ones already walk from Start.
	/// </summary>
	public void Trigger() {
		if(!isRunning && canRun && triggered)
			StartCoroutine(RunForrest ());
	}


}
