/*
 * Shared base for the player's movement modes: it gathers scene references in Start, then gives
 * subclasses helpers that they call in order each frame from ManualUpdate (surface sensing,
 * rotation, forward motion, grapple shooting) along with virtual hooks for collisions and mode
 * changes. Mode logic and ground sensing share state through the static PlayerFlags and through
 * properties on PlayerController such as ChopperNormal and FrontNormal, so each helper reads
 * values the previous one wrote. UpdateSurfaceNormals must run before UpdateRotation, because
 * rotation eases the chassis toward the FrontNormal that sensing just stored. Land is triggered
 * from sensing on the frame the rear first touches ground.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public abstract class PlayerMode : MonoBehaviour
{
    /// <summary>
    /// Signature for handlers of OnPlayerDies, which is raised through RaiseOnPlayerDies.
    /// </summary>
    public delegate void PlayerDie();

    public event PlayerDie OnPlayerDies;

    private bool showGui = false;
    private int maxJump;
    private PlayerController playerController;
    private MainCamera mainCamera;
    private Transform frontWheelTransform, rearWheelTransform;
    private Transform frontWheelGraphics, rearWheelGraphics, wreckingWheelGraphics;
    private Grapple grapple;
    private Transform gun;
    private float distanceToBase, groundedDistance, maximumRotationSpeed;
    /// <summary>
    /// Backing field with no setter on its property; it is assigned only in Start.
    /// </summary>
    private LayerMask ignoreIfGroundedMask;
    /// <summary>
    /// Animations that count as airborne poses; Land plays the landing sequence only when the last
    /// animation is one of these.
    /// </summary>
    private static readonly System.Collections.Generic.List<PlayerAnimationType> jumpingAnimations;

    protected bool ShowGui
    {
        get
        {
            return showGui;
        }
        set
        {
            showGui = value;
        }
    }

    protected int MaxJump
    {
        get
        {
            return maxJump;
        }
        set
        {
            maxJump = value;
        }
    }

    protected PlayerController PlayerController
    {
        get
        {
            return playerController;
        }
        set
        {
            playerController = value;
        }
    }

    protected MainCamera MainCamera
    {
        get
        {
            return mainCamera;
        }
        private set
        {
            mainCamera = value;
        }
    }

    protected Chassis Chassis { get; private set; }

    protected Transform FrontWheelTransform
    {
        get
        {
            return frontWheelTransform;
        }
        set
        {
            frontWheelTransform = value;
        }
    }

    protected Transform RearWheelTransform
    {
        get
        {
            return rearWheelTransform;
        }
        set
        {
            rearWheelTransform = value;
        }
    }

    protected Transform FrontWheelGraphics
    {
        get
        {
            return frontWheelGraphics;
        }
        set
        {
            frontWheelGraphics = value;
        }
    }

    protected Transform RearWheelGraphics
    {
        get
        {
            return rearWheelGraphics;
        }
        set
        {
            rearWheelGraphics = value;
        }
    }

    protected Transform WreckingWheelGraphics
    {
        get
        {
            return wreckingWheelGraphics;
        }
        set
        {
            wreckingWheelGraphics = value;
        }
    }

    protected Grapple Grapple
    {
        get
        {
            return grapple;
        }
        set
        {
            grapple = value;
        }
    }

    protected Transform Gun
    {
        get
        {
            return gun;
        }
        set
        {
            gun = value;
        }
    }

    protected float DistanceToBase
    {
        get
        {
            return distanceToBase;
        }
        set
        {
            distanceToBase = value;
        }
    }

    protected float GroundedDistance
    {
        get
        {
            return groundedDistance;
        }
        set
        {
            groundedDistance = value;
        }
    }

    protected float MaximumRotationSpeed
    {
        get
        {
            return maximumRotationSpeed;
        }
        set
        {
            maximumRotationSpeed = value;
        }
    }

    protected LayerMask GroundMask { get; private set; }

    /// <summary>
    /// Read-only to subclasses; the value comes from MasterSceneController in Start.
    /// </summary>
    protected LayerMask IgnoreIfGroundedMask
    {
        get
        {
            return ignoreIfGroundedMask;
        }
    }


    static PlayerMode()
    {
        jumpingAnimations = new System.Collections.Generic.List<PlayerAnimationType>()
			{
				PlayerAnimationType.Jump, PlayerAnimationType.WreckingToJump, PlayerAnimationType.Glide,
				PlayerAnimationType.WallJump, PlayerAnimationType.JumpFat, PlayerAnimationType.GlideFat
			};
    }

    public void AdhereToFloor(Ray ray, RaycastHit hit)
    {
        float currentDistance = 0f;
        if (currentDistance == 0f)
        {
            return;
        }
        if (hit.distance > DistanceToBase)
        {
            float distanceDifference = hit.distance - DistanceToBase;
            distanceDifference = Mathf.Min(currentDistance);

            Chassis.Transform.position += ray.direction * distanceDifference;
        }
    }

    /// <summary>
    /// Empty hook so overrides can call base.Awake; references are gathered later, in Start.
    /// </summary>
    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Base modes can always be entered; WreckingBallMode overrides this to add a cooldown and an
    /// airborne limit.
    /// </summary>
    public virtual bool CanActivate()
    {
        return true;
    }

    /// <summary>
    /// The CollideWith overloads do nothing by default, so a mode reacts only to the collision
    /// types it overrides.
    /// </summary>
    public virtual void CollideWith(Enemy enemy)
    {

    }

    public virtual void CollideWith(Destructible destructible)
    {

    }

    public virtual void CollideWith(SinkingSegment lava)
    {

    }

    public virtual void CollideWith(Indestructible indestructible)
    {

    }

    public virtual void CollideWith(Obstacle obstacle)
    {
    }

    /// <summary>
    /// Called when leaving this mode, and receives the mode that comes next; it does nothing by
    /// default.
    /// </summary>
    public virtual void DisableMode(PlayerModeType nextMode)
    {
    }

    /// <summary>
    /// Called when entering this mode, with the previous mode and optional extra data; it does
    /// nothing by default.
    /// </summary>
    public virtual void EnableMode(PlayerModeType lastMode, PlayerModeArgs args = null)
    {
    }

    /// <summary>
    /// Returns true only when a grapple shot actually fired; on a failed shot the Grappling flag is
    /// rolled back so a later call can try again.
    /// </summary>
    protected bool HandleShooting()
    {
        if (!PlayerFlags.Grappling && PlayerFlags.CanGrapple)
        {
            // cant shoot if already shooting
            PlayerFlags.Grappling = true;
            bool shot = Grapple.Shoot();
            if (shot)
            {
                return true;
            }
            PlayerFlags.Grappling = false;
            return false;
        }

        return false;
    }

    /// <summary>
    /// Reacts to named animation events by showing or hiding wheel renderers, so the normal and
    /// wrecking wheel sprites switch in step with the animation; tags it does not recognise are
    /// ignored.
    /// </summary>
    public virtual void HandleUserTrigger(SmoothMoves.UserTriggerEvent e)
    {
        switch (e.tag)
        {
            case "HideNormalWheels":
                FrontWheelGraphics.renderer.enabled = false;
                RearWheelGraphics.renderer.enabled = false;
                break;
            case "HideWreckingWheel":
                WreckingWheelGraphics.renderer.enabled = false;
                break;
            case "ShowNormalWheels":
                FrontWheelGraphics.renderer.enabled = true;
                RearWheelGraphics.renderer.enabled = true;
                break;
            case "ShowWreckingWheel":
                WreckingWheelGraphics.renderer.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Clears every jump-related flag, which lets RidingMode's double jump and WreckingBallMode's
    /// airborne activation work again after touching down.
    /// </summary>
    protected virtual void Land()
    {
        PlayerFlags.Jumping = false;
        PlayerFlags.DoubleJumping = false;
        PlayerFlags.WreckedWhileAirborne = false;

        PlayerAnimationType lastAnimation = PlayerController.GetLastAnimation();
        // Play Land and then Ride only when coming out of a jump pose, so touching down while
        // already riding does not restart the animation.
        if (jumpingAnimations.Contains(lastAnimation))
        {
            PlayerController.PlayAnimation(PlayerAnimationType.Land, false);
            PlayerController.PlayAnimation(PlayerAnimationType.Ride, true);
        }
    }

    public virtual void ManualUpdate()
    {
    }

    /// <summary>
    /// Eases the current speed toward the target speed: with current 0, target 100, acceleration 2
    /// and deltaTime 0.05, the lerp factor is 0.1, so current becomes 10 and the chassis moves 10 ×
    /// 0.05 = 0.5 units along world right.
    /// </summary>
    protected void Move()
    {
        float target = PlayerController.TargetSpeed;
        float current = PlayerController.CurrentSpeed;
        float acceleration = PlayerController.Acceleration;
        current = Mathf.Lerp(current, target, acceleration * Time.deltaTime);
        Vector3 translation = Vector3.right * current * Time.deltaTime;
        Chassis.Transform.Translate(translation, Space.World);
        // The eased speed is written back so the next frame continues from it.
        PlayerController.CurrentSpeed = current;

        PlayerController.MoveGun();

        Chassis.Transform.SetLocalZ(0f);

        // While grounded, tilt about X is removed and the Y angle snaps to one of two facings:
        // 175° becomes 180° because it is within 10° of it, while 20° becomes 0°.
        if (PlayerFlags.Grounded)
        {
            Vector3 euler = Chassis.Transform.eulerAngles;
            euler.x = 0f;
            euler.y = Mathf.Abs(euler.y - 180f) < 10f ? 180f : 0f;
            Chassis.Transform.eulerAngles = euler;
        }
    }

    public void RaiseOnPlayerDies()
    {
        if (OnPlayerDies != null) OnPlayerDies();
    }

    public void RaisePostPlayerDies()
    {
    }

    /// <summary>
    /// Order matters here: Grapple must be set before Gun is read from it, and PlayerController
    /// must be set before the wheel transforms and distances are copied from it.
    /// </summary>
    protected virtual void Start()
    {

        PlayerController = MasterSceneController.Instance.PlayerController;
        MainCamera = MasterSceneController.Instance.MainCamera;
        Grapple = MasterSceneController.Instance.Grapple;
        Gun = Grapple.Gun;
        Chassis = MasterSceneController.Instance.Chassis;
        FrontWheelTransform = PlayerController.FrontWheelTransform;
        RearWheelTransform = PlayerController.RearWheelTransform;
        GroundedDistance = PlayerController.GroundedDistance;
        MaximumRotationSpeed = PlayerController.MaximumRotationSpeed;
        GroundMask = MasterSceneController.Instance.GroundMask;
        ignoreIfGroundedMask = MasterSceneController.Instance.IgnoreIfGroundedMask;

        DistanceToBase = PlayerController.GetDistanceToBase();

        // The backing fields are passed because C# cannot pass properties by ref.
        PlayerController.GetNormalWheels(ref frontWheelGraphics, ref rearWheelGraphics);
        WreckingWheelGraphics = PlayerController.GetWreckingWheel();
    }

    /// <summary>
    /// Eases the chassis up-vector (ChopperNormal) toward the sensed FrontNormal and rotates the
    /// chassis to match.
    /// </summary>
    protected void UpdateRotation()
    {
        if (!PlayerFlags.CanRotateAutomatically)
        {
            return;
        }

        Vector3 direction = Chassis.CurrentDirection;
        Ray ray = new Ray(Chassis.Transform.position, direction);
        RaycastHit hit;
        bool groundAhead = Physics.Raycast(ray, out hit, 1000f, GroundMask.value);
        Debug.DrawRay(ray.origin, direction * 100f, Color.red);
        float speed = MaximumRotationSpeed;
        // In the air without wall riding, the turn rate depends on ground along the current
        // direction: a hit at 225 gives (225 − 150) × 20 / 150 = 10, so the speed is 20 − 10 = 10.
        // Hits at 150 or nearer give 20, hits at 300 or farther give the floor of 1, and no hit
        // gives 1.
        if (!PlayerController.FrontNearGround && !PlayerFlags.CanRideWalls)
        {
            if (groundAhead)
            {
                float distance = hit.distance - 150f;
                distance = Mathf.Clamp(distance, 0f, 150f);
                speed = distance * 20f / 150f;
                speed = Mathf.Max(1f, 20f - speed);
            }
            else
            {
                speed = 1f;
            }
        }

        // The speed is worked out first, but the rotation below is applied only while attached.
        if (!PlayerFlags.Attached)
        {
            return;
        }

        Vector3 current = PlayerController.ChopperNormal;
        Vector3 target = PlayerController.FrontNormal;
        current = Vector3.Lerp(current, target, speed * Time.deltaTime);
        PlayerController.ChopperNormal = current;

        // Crossing the chassis right axis with the new normal gives a forward vector, so
        // LookRotation turns the chassis up toward the normal while keeping its right axis.
        Vector3 forward = Vector3.Cross(Chassis.Transform.right, current);
        Quaternion rotation = Quaternion.LookRotation(forward, current);

        // The lerp factor is speed × deltaTime; at a speed of 20 and deltaTime 0.02 the chassis
        // covers 40% of the remaining turn this frame.
        Chassis.Transform.rotation = Quaternion.Lerp(Chassis.Transform.rotation, rotation, speed * Time.deltaTime);
    }

    /// <summary>
    /// Casts three rays along −ChopperNormal (from above the front wheel, from the chassis and from
    /// the rear wheel) to decide grounding, landing, attachment and lava contact. It stores the
    /// sensed front normal and the near-ground flags on PlayerController.
    /// </summary>
    protected void UpdateSurfaceNormals()
    {
        Vector3 chopperNormal = PlayerController.ChopperNormal;
        Vector3 frontNormal = PlayerController.FrontNormal;
        Ray frontRay = new Ray(FrontWheelTransform.position + 30f * FrontWheelTransform.up, -chopperNormal);
        Ray topRay = new Ray(Chassis.Transform.position, -chopperNormal);
        Ray rearRay = new Ray(RearWheelTransform.position, -chopperNormal);
        // RaycastAll is used for the front so a Ground-tagged surface can be chosen even when
        // other colliders on the mask are hit first.
        RaycastHit[] allFrontHits = Physics.RaycastAll(frontRay, 1500f, GroundMask.value);
        RaycastHit frontHit = new RaycastHit();
        RaycastHit rearHit, topHit;
        bool frontGrounded = allFrontHits.Length > 0;
        bool rearGrounded = Physics.Raycast(rearRay, out rearHit, 1500f, GroundMask.value);
        bool topGrounded = Physics.Raycast(topRay, out topHit, 1500f, GroundMask.value);

        bool grounded = false;
        bool rearNearGround = false;
        bool frontNearGround = false;
        // if our front is down
        {
            if (frontGrounded)
            {
                // Falls back to the first hit if no hit is tagged Ground; the loop then keeps the
                // Ground hit nearest the front wheel.
                frontHit = allFrontHits[0];
                float minDistance = float.MaxValue;
                float currentDistance = 0f;
                foreach (RaycastHit h in allFrontHits)
                {
                    if (h.collider.CompareTag(Tag.Ground))
                    {
                        currentDistance = Vector3.Distance(h.point, FrontWheelTransform.position);
                        if (currentDistance < minDistance)
                        {
                            minDistance = currentDistance;
                            frontHit = h;
                        }
                    }
                }

                // The front gets 15 units more tolerance than the rear before it counts as near
                // the ground, past the 30 units its ray starts above the wheel.
                frontNearGround = frontHit.distance <= DistanceToBase + GroundedDistance + 45f;
            }
        }

        // While detached, reattaching takes two steps: first a frame with no ground under the
        // front sets ClearedGap, then a later Ground-tagged front hit attaches and resets it.
        if (!PlayerFlags.Attached)
        {
            if (!frontGrounded && !PlayerFlags.ClearedGap)
            {
                PlayerFlags.ClearedGap = true;
            }
            else if (frontGrounded && frontHit.collider.CompareTag(Tag.Ground) && PlayerFlags.ClearedGap)
            {
                PlayerFlags.Attached = true;
                PlayerFlags.ClearedGap = false;
            }
        }

        Debug.DrawRay(frontRay.origin, -chopperNormal * 10000f, Color.cyan);
        // Grounding needs both the rear and centre rays to hit something; otherwise the else
        // branch marks the player airborne with an upward front normal.
        if (rearGrounded && topGrounded)
        {
            Debug.DrawRay(topRay.origin, -chopperNormal * 1500f, Color.green);
            rearNearGround = rearHit.distance <= DistanceToBase + GroundedDistance;
            if (rearHit.collider.CompareTag(Tag.Ground) && topHit.collider.CompareTag(Tag.Ground))
            {
                grounded = rearNearGround;
                if (grounded)
                {
                    // Land and the landing sound run only on the transition from airborne to
                    // grounded, not every frame while grounded.
                    if (!PlayerFlags.Grounded)
                    {
                        Land();

                        if (Singleton<SoundManager>.Instance != null)
                        {
                            Singleton<SoundManager>.Instance.Play(AudioType.BikeLanding, 1f);
                        }
                    }
                }
            }
            else
            {
                grounded = false;
                PlayerController.FrontNormal = frontNormal = Vector3.up;
                // When the rear is close to a non-Ground surface while airborne, it touches Lava
                // at most once while not yet Sinking, and the early return skips storing Grounded,
                // the front normal and the near-ground flags for this frame.
                if (rearNearGround)
                {
                    if (!PlayerFlags.Grounded)
                    {
                        if (rearHit.collider.CompareTag(Tag.Lava) && !PlayerFlags.Sinking)
                        {
                            PlayerFlags.Sinking = true;
                            PlayerController.CollideWith(rearHit.collider.GetComponent<SinkingSegment>());
                        }

                        return;
                    }
                }
            }

            PlayerFlags.Grounded = grounded;

            frontNormal = frontGrounded && frontHit.collider.CompareTag(Tag.Ground) ? frontHit.normal : Vector3.up;

            // The z component is cleared so the normal stays in the XY plane the chassis moves in.
            frontNormal.z = 0f;

            PlayerController.FrontNormal = frontNormal;
        }
        else
        {
            // While detached and over nothing, the chassis up is reset to world up.
            if (!PlayerFlags.Attached)
            {
                PlayerController.ChopperNormal = chopperNormal = Vector3.up;
            }

            PlayerFlags.Grounded = false;

            PlayerController.FrontNormal = frontNormal = Vector3.up;
        }

        // These flags are what UpdateRotation reads on the next call, FrontNearGround above all.
        playerController.RearNearGround = rearNearGround;
        playerController.FrontDown = frontGrounded;
        playerController.FrontNearGround = frontNearGround;
    }
}
