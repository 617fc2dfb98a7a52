/*
 * Default mode: the chassis rides forward, jumps, and can double jump or switch into the wrecking
 * ball. Each frame ManualUpdate handles jump input against the previous frame's Grounded flag,
 * then senses surfaces, rotates, moves unless paused, spins the wheels and checks the
 * wrecking-ball input. Holding jump for up to jumpLength seconds after takeoff keeps re-applying
 * the jump velocity, so longer presses give higher jumps.
 */
using UnityEngine;

public class RidingMode : PlayerMode
{
    [SerializeField]
    private float jumpSpeed = 600f;
    /// <summary>
    /// Window in seconds after takeoff during which holding jump re-applies jumpSpeed.
    /// </summary>
    [SerializeField]
    private float jumpLength = 0.15f;
    private Transform frontWheel, rearWheel;
    private float lastJump;

    public RidingMode()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Allowed once per airtime; Land clears DoubleJumping. It uses the fixed, stronger upward
    /// speed of 1300.
    /// </summary>
    private void DoubleJump()
    {
        if (!PlayerFlags.DoubleJumping)
        {
            Singleton<SoundManager>.Instance.Play(AudioType.DoubleJump, 1f);
            PlayerFlags.DoubleJumping = true;
            PlayerController.PlayAnimation(PlayerAnimationType.Glide, false);
            Jump(1300f);
        }
    }

    /// <summary>
    /// Sum of the chassis right and up axes, pointing diagonally forward and up; the result is not
    /// normalised.
    /// </summary>
    public Vector3 GetDirection()
    {
        return Chassis.Transform.right + Chassis.Transform.up;
    }

    private void HandleJumping()
    {
        if (PlayerFlags.CanReceiveInput)
        {
            if (PlayerFlags.PressingJump || PlayerFlags.PressedJump)
            {
                // Leaving the ground without jumping, such as riding off an edge, lets the first
                // press go straight to the double jump.
                if (!PlayerFlags.Grounded && !PlayerFlags.Jumping)
                {
                    DoubleJump();
                }
                else if (PlayerFlags.Grounded && PlayerFlags.CanJump && !PlayerFlags.Jumping)
                {
                    lastJump = Time.time;
                    PlayerFlags.Jumping = true;
                    Jump();

                    if (Singleton<SoundManager>.Instance != null)
                    {
                        Singleton<SoundManager>.Instance.Play(AudioType.Jump, 1f);
                    }

                    if (PlayerFlags.Wrecking)
                    {
                        PlayerFlags.CanWreckingBall = true;
                    }
                    
                    if (!PlayerController.Animation.IsPlaying(PlayerAnimationTypeExtension.GetName(PlayerAnimationType.WreckingToJump)))
                    {
                        PlayerController.PlayAnimation(PlayerAnimationType.Jump, false);
                    }
                }
                else if (PlayerFlags.Jumping)
                {
                    // With jumpLength 0.15 and a jump at 2.00, holding jump until 2.15 keeps
                    // resetting velocity to 600; a fresh press at 2.30 triggers the double jump.
                    if (lastJump + jumpLength > Time.time)
                    {
                        if (PlayerFlags.PressingJump)
                        {
                            Jump();
                        }
                    }
                    else
                    {
                        if (!PlayerFlags.DoubleJumping && PlayerFlags.PressedJump)
                        {
                            DoubleJump();
                        }
                    }
                }
            }
        }
        // Cleared on every call, even when input is blocked, so a single press is acted on at most
        // once.
        PlayerFlags.PressedJump = false;
    }

    private void HandleWreckingBall()
    {
        if (PlayerFlags.PressingWreckingBall && PlayerFlags.CanWreckingBall)
        {
            PlayerFlags.PressingWreckingBall = false;
            // A grapple shot takes priority; the mode switches to the wrecking ball only when no
            // shot fires.
            if (!HandleShooting())
            {
                PlayerController.SetMode(PlayerModeType.WreckingBall);
            }
        }
    }

    /// <summary>
    /// A jumpSpeed of 0 or less means the serialized field is used; the whole velocity is replaced,
    /// so any horizontal rigidbody velocity is dropped as well.
    /// </summary>
    private void Jump(float jumpSpeed = 0f)
    {
        Vector3 jumpVector;
        if(jumpSpeed > 0f)
        {
            jumpVector = jumpSpeed * Vector3.up;
        }
        else
        {
            jumpVector = this.jumpSpeed * Vector3.up;
        }

        Chassis.Rigidbody.velocity = jumpVector;
    }

    public override void ManualUpdate()
    {
        HandleJumping();
        UpdateSurfaceNormals();
        UpdateRotation();

        if (!PlayerFlags.PauseState)
        {
            Move();
        }

        // Wheel rotation waits until 0.1 seconds into play.
        if (Time.time > 0.1f)
        {
            PlayerController.RotateWheels(0f, 1f);
        }

        HandleWreckingBall();

        Grapple.UpdatePreview();
    }

    protected override void Start()
    {
        base.Start();
        PlayerController.ChopperNormal = Chassis.Transform.up;

        PlayerController.GetNormalWheels(ref frontWheel, ref rearWheel);

        // Starts grounded so jumping works before the first ground check runs.
        PlayerFlags.Grounded = true;
    }
}
