/*
 * Short timed dash: entering it adds a static speed increment, blocks grapple and re-entry, and
 * freezes vertical position when started in the air. The Expire coroutine swings the animation
 * sideways and back over duration seconds, then returns to Riding. DisableMode undoes the changes
 * and starts the cooldown that CanActivate checks. A grounded jump press ends the mode early.
 */
using System.Collections;
using UnityEngine;

public class WreckingBallMode : PlayerMode
{
    [SerializeField]
    private float duration = 0.75f, speedIncrement = 500f, cooldown = 0.25f;
    /// <summary>
    /// Starts at float.MinValue so the cooldown check passes on the first activation.
    /// </summary>
    private float lastDeactivation = float.MinValue;

    public WreckingBallMode()
    {
    }

    /// <summary>
    /// Needs more than cooldown seconds since the last exit; in the air it succeeds once, and marks
    /// WreckedWhileAirborne so later airborne tries fail until Land clears it.
    /// </summary>
    public override bool CanActivate()
    {
        if (Time.time - lastDeactivation > cooldown)
        {
            if (PlayerFlags.Jumping || !PlayerFlags.Grounded)
            {
                if (PlayerFlags.WreckedWhileAirborne)
                {
                    return false;
                }
                PlayerFlags.WreckedWhileAirborne = true;
            }

            return true;
        }
        return false;
    }

    public override void DisableMode(PlayerModeType nextMode)
    {
        PlayerController.StaticSpeedIncrement = 0f;
        // Bitwise clearing removes only the Y freeze and leaves any other constraints in place.
        Chassis.Rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
        lastDeactivation = Time.time;
        PlayerController.PlayAnimation(PlayerAnimationType.Ride, false);

        PlayerFlags.CanGrapple = true;
        PlayerFlags.CanWreckingBall = true;
        PlayerFlags.Wrecking = false;
    }

    public override void EnableMode(PlayerModeType lastMode, PlayerModeArgs args = null)
    {
        PlayerFlags.CanGrapple = false;
        PlayerFlags.CanWreckingBall = false;
        PlayerFlags.Wrecking = true;
        PlayerController.StaticSpeedIncrement = speedIncrement;
        if (!PlayerFlags.Grounded)
        {
            Chassis.Rigidbody.constraints |= RigidbodyConstraints.FreezePositionY;
        }
        PlayerController.PlayAnimation(PlayerAnimationType.WreckingBall, false);
        if (Singleton<SoundManager>.Instance != null)
        {
            Singleton<SoundManager>.Instance.Play(AudioType.WreckingBallOn, 1f);
        }
        // Stopping by name first restarts the timer if the mode is entered again while an Expire
        // is still running.
        StopCoroutine("Expire");
        StartCoroutine("Expire");
        Singleton<SocialController>.Instance.WreckingCount++;
    }
    private IEnumerator Expire()
    {
        float elapsed = 0f;
        // Each half lasts 0.375 s with the default duration of 0.75; at 0.1875 s into the first
        // half the offset is 25.
        float halfDuration = (duration * 0.5f);

        Transform animationTransform = PlayerController.Animation.transform;

        do
        {
            elapsed += Time.deltaTime;

            float diff = Mathf.Lerp(0f, 50f, elapsed / halfDuration);
            animationTransform.SetLocalX(diff);

            yield return null;
        }
        while (elapsed < halfDuration);
        elapsed = 0f;
        do
        {
            elapsed += Time.deltaTime;

            float diff = Mathf.Lerp(50f, 0f, elapsed / halfDuration);
            animationTransform.SetLocalX(diff);

            yield return null;
        }
        while (elapsed < halfDuration);

        // Switches back only if this mode is still current, so a mode change made earlier is not
        // overridden.
        if (PlayerController.GetCurrentMode() == PlayerModeType.WreckingBall)
        {
            PlayerController.SetMode(PlayerModeType.Riding);
        }
    }

    private void HandleJumping()
    {
        if (PlayerFlags.PressingJump || PlayerFlags.PressedJump)
        {
            PlayerFlags.PressedJump = false;
            // A jump press does not jump here; it only returns to Riding, where jumping is
            // handled.
            if (PlayerFlags.Grounded && PlayerFlags.CanJump && !PlayerFlags.Jumping)
            {
                PlayerController.SetMode(PlayerModeType.Riding);
            }
        }
    }

    public override void ManualUpdate()
    {
        HandleJumping();
        UpdateSurfaceNormals();
        UpdateRotation();
        Move();
        PlayerController.RotateWheels(0f, 1f);
    }
}
