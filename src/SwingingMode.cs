/*
 * Swings the player along an arc around the grapple point while hooked, moving the gun and chassis
 * transforms directly instead of through physics. EnableMode sets the hooked flag, makes the
 * rigidbody kinematic and starts SwingChain. The coroutine moves the gun to one or two waypoints,
 * launches the chassis upward, picks the next mode and retracts the grapple. DisableMode turns
 * physics back on and clears the swing flags.
 */
using UnityEngine;
using System.Collections;
using PriveLix;

public class SwingingMode : PlayerMode
{
    private Transform grappleTransform;
    private Vector3 relativeGunPosition;
    
    /// <summary>
    /// Upward velocity given to the rigidbody once the gun reaches a waypoint.
    /// </summary>
    [SerializeField] private float jumpSpeed = 1200.0f;

    public override void DisableMode(PlayerModeType nextMode)
    {
        PlayerFlags.Hooked = false;
        Chassis.Rigidbody.isKinematic = false;
        
        PlayerFlags.WreckedWhileAirborne = false;
        PlayerFlags.DoubleJumping = false;
    }

    public override void EnableMode(PlayerModeType lastMode, PlayerModeArgs args = null)
    {
        PlayerFlags.Hooked = true;
        // Kinematic so the coroutine's direct position writes are not fought by gravity or
        // collisions.
        Chassis.Rigidbody.isKinematic = true;

        StartCoroutine("SwingChain");
        Singleton<SocialController>.Instance.GrappleCount += 1;
        Grapple.ChainPreview.renderer.enabled = false;
    }

    private void SetNextMode()
    {
        // Riding is the default, and Dead is checked before Wrecking.
        PlayerModeType nextMode = PlayerModeType.Riding;
        if (PlayerFlags.Dead)
            nextMode = PlayerModeType.Dead;
        else if (PlayerFlags.Wrecking)
            nextMode = PlayerModeType.WreckingBall;

        PlayerController.SetMode(nextMode);
    }

    protected override void Start()
    {
        base.Start();

        grappleTransform = Grapple.transform;
        relativeGunPosition = PlayerController.GetRelativeGunPosition();
    }

    IEnumerator SwingChain()
    {
        Vector3 origin = Gun.position;
        Vector3 center = grappleTransform.position;
        float radius = Vector3.Distance(origin, center);

        Vector3[] destinations;
        // Below the grapple and to its +x side: radius 10 gives center + (6, -5, 0).
        Vector3 finalDestination = center + new Vector3((radius) * 0.6f, -(radius) * 0.5f, 0.0f);
        // A gun above the grapple first drops to the mirrored height below it, e.g. origin.y 12
        // and center.y 10 give a waypoint at y 8.
        if (origin.y < center.y)
        {
            destinations = new Vector3[1];
            destinations[0] = finalDestination;
        }   
        else
        {
            destinations = new Vector3[2];
            destinations[0] = origin - new Vector3(0.0f, 2.0f * Mathf.Abs(center.y - origin.y), 0.0f);
            destinations[1] = finalDestination;
        }

        foreach (Vector3 destination in destinations)
        {
            float t = 0;
            origin = Gun.position;
            center = grappleTransform.position;
            
            bool reachedDestination = false;

            Vector3 localOrigin = origin - center;
            Vector3 localDestination = destination - center;
            radius = Vector3.Distance(Gun.position, center);
            Vector3 gunPosition = Gun.position - center;
            float angle = Vector3.Angle(gunPosition, localDestination) * Mathf.Deg2Rad;

            // Arc length, taken as the angle in radians times the radius.
            float distance = angle * radius;
            float speed = PlayerController.CurrentSpeed;

            do
            {
                // Landing or dying ends the swing, but the next mode is set here only on landing.
                if (PlayerFlags.Grounded || PlayerFlags.Dead)
                {
                    if (PlayerFlags.Grounded)
                        SetNextMode();

                    yield return StartCoroutine(Grapple.Retract());
                    yield break;
                }
                // Speed 10 on an arc of 15 adds about dt to t each frame, so the sweep takes about
                // a second.
                t += Mathf.Abs(speed * 1.5f * Time.deltaTime / distance);

                // Slerp runs on grapple-relative vectors, so center is added back.
                Gun.position = Vector3.Slerp(localOrigin, localDestination, t);
                Gun.position += center;
                grappleTransform.position = center;
                Grapple.UpdateChain(Grapple.Chain, center, true);
               
                Vector3 position = Gun.position;
                // Subtracting the gun offset along the gun's own axes keeps the chassis aligned as
                // it turns.
                position -= Gun.right * relativeGunPosition.x;
                position -= Gun.up * relativeGunPosition.y;
                Chassis.Transform.position = position;

                PlayerController.RotateWheels(0.0f, 1.0f);

                // Arrival does not yield, so the next waypoint starts in the same frame.
                if (Vector3.Distance(Gun.position, destination) < 0.3f)
                {
                    reachedDestination = true;

                    Chassis.Rigidbody.isKinematic = false;
                    Chassis.Rigidbody.velocity = jumpSpeed * Vector3.up;
                }
                else
                    yield return null;
            }
            while (!reachedDestination);
        }

        SetNextMode();
        yield return StartCoroutine(Grapple.Retract());
    }
}
