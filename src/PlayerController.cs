/*
 * Drives the player's chopper by keeping one mode component per PlayerModeType and passing
 * collisions, animation triggers and the per-frame update to whichever mode is current. Around
 * that it handles gravity, the speed ramp, wheel graphics, skinned animation names and touch
 * input. Input events become jump and wrecking-ball values on the static PlayerFlags class, which
 * modes and other objects read and write as shared state. Awake builds input and modes, Start
 * finds the grapple gun and builds the bone animation, and ManualReset returns flags, speeds,
 * wheels and souls to a fresh run before Wheelie plays the opening sequence.
 */
using System;
using System.Collections;
using System.Reflection;

using UnityEngine;

using SmoothMoves;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Template that InitializeAnimation instantiates under boneAnimationPivot; the wheel clones
    /// are parented to its bones.
    /// </summary>
    [SerializeField] private BoneAnimation boneAnimationPrefab;
    /// <summary>
    /// FixedUpdate multiplies this by the rigidbody's mass, so it acts as an acceleration that does
    /// not depend on mass.
    /// </summary>
    [SerializeField] private float gravity = 1200.0f;
    /// <summary>
    /// Multiplied by speed in RotateWheels, so its sign sets the spin direction; every ResetWheels
    /// call replaces it through SetDefaultWheelSpeed.
    /// </summary>
    [SerializeField] private float wheelRotationSpeed = -0.032f;
    [SerializeField] private float groundedDistance = 0.2f;
    [SerializeField] private float maximumRotationSpeed = 20.0f;
    [SerializeField] private float maximumRigidbodyVelocity = 500.0f;
    [SerializeField] private Transform boneAnimationPivot;
    /// <summary>
    /// The wheel transforms are templates: InitializeAnimation hides their renderers and draws
    /// clones attached to animation bones instead.
    /// </summary>
    [SerializeField] private Transform frontWheelTransform;
    [SerializeField] private Transform rearWheelTransform;
    [SerializeField] private Transform wreckingWheelTransform;
    [SerializeField] private Transform headlightTransform;
    [SerializeField] private Transform exhaustTransform;
    /// <summary>
    /// When set, Wheelie does not start its sequence.
    /// </summary>
    [SerializeField] private bool freezeChopper;

    [SerializeField] private float moveSpeed;
    [SerializeField] private float defaultAcceleration;
    [SerializeField] private Odometer odometer;
    [SerializeField] private Shadow playerShadow;

    /// <summary>
    /// Units per second that Update adds to BaseSpeed until it reaches maximumBaseSpeed.
    /// </summary>
    [SerializeField] private float globalAcceleration = 0.3f;
    [SerializeField] private float maximumBaseSpeed = 2000.0f;

    /// <summary>
    /// Key that WarpSequence uses to lock straight floor generation and later remove that same
    /// lock.
    /// </summary>
    [SerializeField] private TrackElement dummyTrackElement;
    /// <summary>
    /// Sprite that fades in to cover the warp jump and fades out afterwards; ManualReset hides it.
    /// </summary>
    [SerializeField] private SpriteRenderer warp;

    /// <summary>
    /// Set in Start; while it is null, TouchGUIElement reports no hit, so no input is consumed.
    /// </summary>
    private Camera guiCamera;
    private Chassis chassis;
    private Grapple grapple;
    private InputHandler input;
    private MasterGUIData guiData;
    /// <summary>
    /// Indexed by (int)PlayerModeType and filled by InitializeModes; SetMode reads the entry for
    /// the requested type.
    /// </summary>
    private PlayerMode[] modes;
    /// <summary>
    /// Always changed together with currentMode inside SetMode.
    /// </summary>
    private PlayerModeType currentModeType;
    private PlayerMode currentMode;
    private Transform chain;
    private Transform frontWheelGraphics;
    private Transform grappleTransform;
    private Transform gun;
    private Transform rearWheelGraphics;
    private Transform wreckingWheelGraphics;

    /// <summary>
    /// Offset of the gun from the chassis, captured once in Start and reapplied along the chassis
    /// axes by MoveGun.
    /// </summary>
    private Vector3 relativeGunPosition;
    
    private TrackManager trackManager;
    
    private PlayerAnimationType lastAnimation;
    
    /// <summary>
    /// While true, PlayAnimation ignores every call that does not pass ignoreLock.
    /// </summary>
    private bool lockedAnimations;
    private bool rearNearGround;
    private bool frontDown;
    private bool frontNearGround;
    
    private bool[] flags;

    private float distanceToBase;
    private float defaultSpeed;

    private float localVerticalDiff;

    /// <summary>
    /// Wheel speed saved by SetPaused(true) and restored by SetPaused(false).
    /// </summary>
    private float lastRotationSpeed;
    
    /// <summary>
    /// Square of the velocity cap, cached in Awake so FixedUpdate can compare it with sqrMagnitude
    /// without a square root; a cap of 500 gives 250000.
    /// </summary>
    private float sqrMaximumRigidbodyVelocity;
    /// <summary>
    /// NaN means no explicit target has been set; see TargetSpeed.
    /// </summary>
    private float targetSpeed;

    private int soulsCollected;

    public SmoothMoves.BoneAnimation Animation
    {
        get;
        private set;
    }

    public bool LockedAnimations
    {
        get { return lockedAnimations; }
        set { lockedAnimations = value; }
    }

    /// <summary>
    /// Suffix that PlayAnimation appends to animation names; "Fat" and "Magnet" are kept, and any
    /// other value is replaced by SkinItemId on the next call.
    /// </summary>
    public string AnimationLayer
    {
        private get;
        set;
    }

    /// <summary>
    /// Loaded from player preferences in Awake, then changed and persisted through SetSkin.
    /// </summary>
    public string SkinItemId
    {
        get;
        set;
    }

    public Transform FrontWheelTransform
    {
        get { return frontWheelTransform; }
        set { frontWheelTransform = value; }
    }

    public Transform RearWheelTransform
    {
        get { return rearWheelTransform; }
        set { rearWheelTransform = value; }
    }

    public Transform WreckingWheelTransform
    {
        get { return wreckingWheelTransform; }
        set { wreckingWheelTransform = value; }
    }

    public Transform HeadlightTransform
    {
        get { return headlightTransform; }
        set { headlightTransform = value; }
    }

    public Transform ExhaustTransform
    {
        get { return exhaustTransform; }
        set { exhaustTransform = value; }
    }

    public float Gravity
    {
        get { return gravity; }
        set { gravity = value; }
    }

    public float WheelRotationSpeed
    {
        get { return wheelRotationSpeed; }
        set { wheelRotationSpeed = value; }
    }

    public float GroundedDistance
    {
        get { return groundedDistance; }
        set { groundedDistance = value; }
    }

    public float MaximumRotationSpeed
    {
        get { return maximumRotationSpeed; }
        set { maximumRotationSpeed = value; }
    }

    public float MaximumRigidbodyVelocity
    {
        get { return maximumRigidbodyVelocity; }
        set { maximumRigidbodyVelocity = value; }
    }

    public float MoveSpeed
    {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }

    public float DefaultSpeed
    {
        get { return defaultSpeed; }
    }

    public float DefaultAcceleration
    {
        get { return defaultAcceleration; }
    }

    /// <summary>
    /// Zeroed by ManualReset and set to DefaultAcceleration by WheelieSequence.
    /// </summary>
    public float Acceleration
    {
        get;
        set;
    }

    public float CurrentSpeed
    {
        get;
        set;
    }

    /// <summary>
    /// Grows in Update up to maximumBaseSpeed; ManualReset, WheelieSequence and WarpSequence
    /// overwrite it directly.
    /// </summary>
    public float BaseSpeed
    {
        get;
        private set;
    }

    public float StaticSpeedIncrement
    {
        get;
        set;
    }

    /// <summary>
    /// While the stored value is NaN, the getter returns BaseSpeed plus StaticSpeedIncrement, so
    /// 800 and 100 read as 900; assigning NaN brings back this tracking behaviour.
    /// </summary>
    public float TargetSpeed
    {
        get { return float.IsNaN(targetSpeed) ? BaseSpeed + StaticSpeedIncrement : targetSpeed; }
        set { targetSpeed = value; }
    }

    /// <summary>
    /// While grounded, FixedUpdate pulls the chassis along the opposite of this vector; ShadowRay
    /// also reads it to aim its ray.
    /// </summary>
    public Vector3 ChopperNormal
    {
        get;
        set;
    }

    public Vector3 FrontNormal
    {
        get;
        set;
    }

    public bool RearNearGround
    {
        get { return rearNearGround; }
        set { rearNearGround = value; }
    }

    public bool FrontDown
    {
        get { return frontDown; }
        set { frontDown = value; }
    }

    public bool FrontNearGround
    {
        get { return frontNearGround; }
        set { frontNearGround = value; }
    }

    public Shadow PlayerShadow
    {
        get { return playerShadow; }
    }

    public PowerUp CurrentPowerUp
    {
        get;
        set;
    }

    public int SoulMultiplier
    {
        get;
        set;
    }

    public int SoulsCollected
    {
        get { return soulsCollected; }
        // Adds the change to the social soul count; setting it back to zero takes nothing away.
        // guiData must already be assigned, which ManualReset does just before it sets this to zero.
        set
        {
            Singleton<SocialController>.Instance.SoulCount += Mathf.Max(0, value - soulsCollected);
            soulsCollected = value;
            guiData.CurrentSoulsHUD.text = SoulsCollected.ToString();
        }
    }

    /// <summary>
    /// Registers with MasterSceneController first so other objects can reach this controller, then
    /// reads the Chassis from it.
    /// </summary>
    protected void Awake()
    {
        MasterSceneController.Instance.PlayerController = this;

        chassis = MasterSceneController.Instance.Chassis;

        InitializeInput();
        InitializeModes();

        distanceToBase = 51.25f;
        sqrMaximumRigidbodyVelocity = MaximumRigidbodyVelocity * MaximumRigidbodyVelocity;
        // Captures the serialized move speed before ManualReset zeroes MoveSpeed; ManualReset and
        // WheelieSequence later restore BaseSpeed from it.
        defaultSpeed = MoveSpeed;

        SoulMultiplier = 1;

        SkinItemId = PlayerPreference.SkinItemId.GetString();
    }

    /// <summary>
    /// A hit kills the player unless they are wrecking and the enemy is wreckable; unlike the other
    /// overloads, this one has no Dead check.
    /// </summary>
    public void CollideWith(Enemy enemy)
    {
        if (PlayerFlags.CanCollide)
        {
            if (!(PlayerFlags.Wrecking && enemy.Wreckable))
            {
                SetMode(PlayerModeType.Dead);
                currentMode.CollideWith(enemy);
            }
        }
    }

    public void CollideWith(Destructible destructible)
    {
        if (PlayerFlags.CanCollide && !PlayerFlags.Dead)
        {
            SetMode(PlayerModeType.Dead);
            currentMode.CollideWith(destructible);
        }
    }

    public void CollideWith(Indestructible indestructible)
    {
        if (PlayerFlags.CanCollide && !PlayerFlags.Dead)
        {
            SetMode(PlayerModeType.Dead);
            currentMode.CollideWith(indestructible);
        }
    }

    /// <summary>
    /// The segment's sound plays whenever collisions are enabled, even for a dead player. Returns
    /// true only when this hit switched the player to Dead, and a swinging player passes through.
    /// </summary>
    public bool CollideWith(SinkingSegment segment)
    {
        if (PlayerFlags.CanCollide)
        {
            if (segment.AudioType != AudioType.NullAudioType)
            {
                Singleton<SoundManager>.Instance.Play(segment.AudioType);
            }

            if (currentModeType != PlayerModeType.Dead &&
                currentModeType != PlayerModeType.Swinging)
            {
                SetMode(PlayerModeType.Dead);
                currentMode.CollideWith(segment);
                return true;
            }
        }

        return false;
    }

    public void CollideWith(Obstacle obstacle)
    {
        if (PlayerFlags.CanCollide && !PlayerFlags.Dead)
        {
            SetMode(PlayerModeType.Dead);
            currentMode.CollideWith(obstacle);
        }
    }

    /// <summary>
    /// The cast relies on SetMode having made DeadMode the current mode.
    /// </summary>
    public void DieFalling()
    {
        SetMode(PlayerModeType.Dead);
        ((DeadMode)currentMode).Fall();
    }

    private void FixedUpdate()
    {
        Vector3 velocity = chassis.Rigidbody.velocity;

        // Scales an excessive velocity down to the cap while keeping its direction, so 600 along a
        // heading becomes 500 along the same heading; kinematic bodies, as during a warp, are
        // skipped.
        if (!chassis.Rigidbody.isKinematic && velocity.sqrMagnitude > sqrMaximumRigidbodyVelocity)
        {
            chassis.Rigidbody.velocity = velocity.normalized * MaximumRigidbodyVelocity;
        }
        // When grounded, gravity pulls into the surface the chopper is on, which lets it hold to
        // walls; in the air it pulls along world down.
        if (PlayerFlags.Grounded)
        {
            chassis.Rigidbody.AddForce(-Gravity * chassis.Rigidbody.mass * ChopperNormal);
        }
        else
        {
            chassis.Rigidbody.AddForce(-Gravity * chassis.Rigidbody.mass * Vector3.up);
        }
    }

    public PlayerModeType GetCurrentMode()
    {
        return currentModeType;
    }

    public float GetDistanceToBase()
    {
        return distanceToBase;
    }

    public PlayerAnimationType GetLastAnimation()
    {
        return lastAnimation;
    }

    public void GetNormalWheels(ref Transform front, ref Transform rear)
    {
        front = frontWheelGraphics;
        rear = rearWheelGraphics;
    }

    public Vector3 GetRelativeGunPosition()
    {
        return relativeGunPosition;
    }

    public Transform GetWreckingWheel()
    {
        return wreckingWheelGraphics;
    }


    /// <summary>
    /// Receives the bone animation's user triggers, which InitializeAnimation registers, and hands
    /// them to the current mode.
    /// </summary>
    private void HandleUserTrigger(UserTriggerEvent e)
    {
        currentMode.HandleUserTrigger(e);
    }

    /// <summary>
    /// Hides the template renderers because only the clones placed on the animation's bones are
    /// meant to be drawn.
    /// </summary>
    private void InitializeAnimation()
    {
        chassis.Transform.renderer.enabled = false;
        FrontWheelTransform.renderer.enabled = false;
        RearWheelTransform.renderer.enabled = false;
        WreckingWheelTransform.renderer.enabled = false;

        Animation = boneAnimationPrefab.InstantiatePrefab<BoneAnimation>(boneAnimationPivot, Vector3.zero);

        Transform animationTransform = Animation.transform;
        PlaceWheel("front wheel", animationTransform, FrontWheelTransform, ref frontWheelGraphics);
        PlaceWheel("back wheel", animationTransform, RearWheelTransform, ref rearWheelGraphics);
        // The wrecking wheel shares the front wheel bone but starts hidden until SetWheels(true)
        // swaps it in.
        PlaceWheel("front wheel", animationTransform, WreckingWheelTransform, ref wreckingWheelGraphics, false);

        Animation.RegisterUserTriggerDelegate(HandleUserTrigger);
    }

    private void InitializeInput()
    {
        // The TouchHandler is added at runtime and used only through the InputHandler events
        // hooked up below.
        input = gameObject.AddComponent(typeof(TouchHandler)) as InputHandler;
        input.InputStarted += OnInputStarted;
        input.InputStopped += OnInputStopped;
    }

    private void InitializeModes()
    {
        // Each enum name plus "Mode" is the name of the component looked up, and position i in the
        // array matches the enum's declaration order, which SetMode relies on when it indexes by
        // (int)type.
        string[] names = Enum.GetNames(typeof(PlayerModeType));

        modes = new PlayerMode[names.Length];
        for (int i = 0; i < modes.Length; ++i)
        {
            string name = names[i] + "Mode";

            Component component = GetComponent(name);
            if (component == null)
            {
                Debug.LogError("Missing player mode: " + name);
            }
            else
            {
                modes[i] = (PlayerMode)component;
            }
        }

        // Riding is active from Awake onward, before Start has built the animation.
        SetMode(PlayerModeType.Riding);
    }

    public void ManualReset()
    {
        // Stopping the modes' coroutines as well keeps sequences from the previous run from acting
        // on the reset state.
        StopAllCoroutines();

        foreach (PlayerMode mode in modes)
        {
            mode.StopAllCoroutines();
        }

        AnimationLayer = string.Empty;

        // Flags are reset before SetMode so that Riding is enabled against default flag values.
        PlayerFlags.Initialize();

        if (Animation != null && Animation.isPlaying)
        {
            Animation.Stop();
        }

        SetMode(PlayerModeType.Riding);

        // Collision is switched on again after the mode change, whatever Riding's EnableMode did
        // to it.
        PlayerFlags.CanCollide = true;

        ResetWheels();

        PlayerShadow.SetVisible(true);

        CurrentSpeed = MoveSpeed = 0.0f;
        BaseSpeed = DefaultSpeed;
        StaticSpeedIncrement = 0.0f;
		// NaN makes TargetSpeed follow BaseSpeed plus StaticSpeedIncrement again.
		TargetSpeed = float.NaN;

		Acceleration = 0.0f;

        // A warp that StopAllCoroutines interrupted can leave the body kinematic, so physics is
        // switched back on here.
        chassis.Rigidbody.isKinematic = false;

        ResetGun();

        guiData = MasterSceneController.Instance.GUIData;
        SoulsCollected = 0;
        SoulMultiplier = 1;

        warp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Offsets the gun from the chassis's local position along the chassis's right and up axes, so
    /// an offset of (2, 1) places it 2 along right and 1 along up, then copies the chassis's
    /// rotation.
    /// </summary>
    public void MoveGun()
    {
        Vector3 gunPosition = chassis.Transform.localPosition;

        gunPosition += chassis.Transform.right * relativeGunPosition.x;
        gunPosition += chassis.Transform.up * relativeGunPosition.y;

        gun.localPosition = gunPosition;
        gun.localRotation = chassis.Transform.localRotation;
    }

    private void OnInputStarted(object sender, InputEventArgs e)
    {
        switch (e.GetFlag())
        {
            case InputFlag.Jump:
                // A touch that lands on a GUI element is consumed and never reaches the jump or
                // wrecking-ball flags.
                if (TouchGUIElement()) break;

                if (PlayerFlags.CanReceiveInput)
                {
                    if (PlayerFlags.CanJump)
                    {					
                        PlayerFlags.PressedJump = true;
                    }
                    // PressingJump tracks a held press: fire-once input never sets it, and
                    // OnInputStopped clears it on release.
                    PlayerFlags.PressingJump = !e.IsFireOnce();
			  	}
                break;
            case InputFlag.WreckingBall:
                if (TouchGUIElement()) break;

                if (PlayerFlags.CanReceiveInput)
                {
                    PlayerFlags.PressingWreckingBall = true;
                }
                break;
        }
    }

    private void OnInputStopped(object sender, InputEventArgs e)
    {
        // Releases are ignored while input is disabled; PlayerFlags.Initialize sets every flag
        // back to false.
        if (PlayerFlags.CanReceiveInput)
        {
            switch (e.GetFlag())
            {
                case InputFlag.Jump:
                    PlayerFlags.PressingJump = false;
                    break;
                case InputFlag.WreckingBall:
                    PlayerFlags.PressingWreckingBall = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Clones the template, attaches the clone to the named bone while keeping the template's world
    /// position, and returns it through graphics.
    /// </summary>
    private void PlaceWheel(string child, Transform animation, Transform template, ref Transform graphics, bool visible = true)
    {
        Transform bone = animation.FindChildByName(child);

        graphics = Instantiate(template) as Transform;
        graphics.parent = bone;
        graphics.position = template.position;
        graphics.renderer.enabled = visible;
    }

    public void PlayAnimation(PlayerAnimationType animation, bool queued = false, bool ignoreLock = false, bool lockAnimations = false)
    {
        // When animations are locked, only calls that pass ignoreLock get through.
        if (lockedAnimations && !ignoreLock)
        {
            return;
        }

        // This parameter can only turn the lock on; WheelieSequence or the LockedAnimations setter
        // turns it off.
        if (lockAnimations)
        {
            lockedAnimations = lockAnimations;
        }

        if (AnimationLayer != "Fat" && 
            AnimationLayer != "Magnet")
        {
            AnimationLayer = SkinItemId;
        }

        string name = animation.GetName();
        // If GetName returned "ride" and the layer were "Gold", Animation.Play would receive
        // "rideGold". The game-over and monowheel clips are never suffixed, and a null layer left
        // by a null SkinItemId adds nothing, because concatenating null is a no-op.
        if (AnimationLayer != string.Empty && 
            name != "soul_gameover" && 
            name != "toasted_gameover" && 
            name != "monowheel")
        {
            name += AnimationLayer;
        }

        // Queued clips do not update lastAnimation, so GetLastAnimation reports the last clip that
        // was played immediately.
        if (queued)
        {
            Animation.PlayQueued(name);
        }
        else
        {
            lastAnimation = animation;
            Animation.Play(name);
        }
    }

    public void RemoveSkin()
    {
        SetSkin(string.Empty);
    }

    /// <summary>
    /// Returns until Start has found the gun, so the grapple and chassis resets below are also
    /// skipped before Start.
    /// </summary>
    private void ResetGun()
    {
        if (gun == null)
        {
            return;
        }

        gun.SetActiveChildren(true);
        gun.transform.position = chassis.Transform.position;

        grapple.ManualReset();
        chassis.ManualReset();
    }

    private void ResetWheels()
    {
        // Returns until InitializeAnimation has created the wheel clones.
        if (frontWheelGraphics == null)
        {
            return;
        }
        frontWheelGraphics.renderer.enabled = true;
        rearWheelGraphics.renderer.enabled = true;
        wreckingWheelGraphics.renderer.enabled = false;

        SetDefaultWheelSpeed();
    }

    /// <summary>
    /// Runs Revive on this controller, so ManualReset's StopAllCoroutines also stops it; it needs
    /// DeadMode to be the current mode.
    /// </summary>
    public void Resurrect()
    {
        StartCoroutine(((DeadMode)currentMode).Revive());
    }

    public void RotateWheels(float artificialIncrement = 0.0f, float direction = 1.0f)
    {
        // A speed of 1000 with a wheel speed of -0.03 turns every wheel by -30 degrees on each
        // call.
        float delta = (CurrentSpeed + artificialIncrement) * WheelRotationSpeed * direction;

        frontWheelGraphics.Rotate(0.0f, 0.0f, delta);
        rearWheelGraphics.Rotate(0.0f, 0.0f, delta);
        wreckingWheelGraphics.Rotate(0.0f, 0.0f, delta);

        Vector3 front = frontWheelGraphics.localPosition;
        Vector3 rear = rearWheelGraphics.localPosition;
        Vector3 wrecking = wreckingWheelGraphics.localPosition;
        Vector3 forward = chassis.Transform.forward;

        // Sets local z to 1 or -1 according to which way the chassis faces, keeping the wheels on
        // the matching side in depth.
        front.z = rear.z = wrecking.z = forward.z > 0.0f ? 1.0f : -1.0f;

        frontWheelGraphics.localPosition = front;
        rearWheelGraphics.localPosition = rear;
        wreckingWheelGraphics.localPosition = wrecking;
    }

    public void SetDefaultWheelSpeed()
    {
        WheelRotationSpeed = -0.030f;
    }

    public void SetWheels(bool monoWheel = false)
    {
        frontWheelGraphics.renderer.enabled = !monoWheel;
        rearWheelGraphics.renderer.enabled = !monoWheel;
        wreckingWheelGraphics.renderer.enabled = monoWheel;
    }

    /// <summary>
    /// Leaves the current mode unchanged when the target mode refuses activation; the CollideWith
    /// methods then call into whichever mode is still current.
    /// </summary>
    public void SetMode(PlayerModeType type, PlayerModeArgs args = null)
    {
        PlayerMode mode = modes[(int)type];

        if (!mode.CanActivate())
        {
            return;
        }

        // On the first call currentMode is null and lastType is the enum's default value.
        PlayerModeType lastType = currentModeType;
        if (currentMode)
        {
            // The outgoing mode learns its successor and the incoming mode learns its predecessor,
            // so each can react to the transition.
            currentMode.DisableMode(type);
        }
        currentModeType = type;
        currentMode = mode;
        currentMode.EnableMode(lastType, args);
    }

    /// <summary>
    /// Pausing stores the current wheel speed and sets it to zero; resuming restores the stored
    /// value.
    /// </summary>
    public void SetPaused(bool paused)
    {
        if (paused)
        {
            lastRotationSpeed = WheelRotationSpeed;
            WheelRotationSpeed = 0.0f;
        }
        else
        {
            WheelRotationSpeed = lastRotationSpeed;
        }
    }

    public void SetSkin(StoreVirtualItem item)
    {
        SetSkin(item.ItemId);
    }

    /// <summary>
    /// Saves the preference to disk at once; the new SkinItemId becomes the animation layer on the
    /// next PlayAnimation call.
    /// </summary>
    public void SetSkin(string itemId)
    {
        PlayerPreference.SkinItemId.SetString(itemId);
        PlayerPrefs.Save();

        SkinItemId = itemId;
    }

    /// <summary>
    /// Hides the body animation, the rear wheel clone and the shadow together.
    /// </summary>
    public void SetVisible(bool visible)
    {
        Animation.renderer.enabled = visible;
        rearWheelGraphics.gameObject.SetActive(visible);
        playerShadow.gameObject.SetActive(visible);
    }

    public void SetWheelSpeed(float speed)
    {
        WheelRotationSpeed = speed;
    }

    public void ShowGameOver()
    {
        ((DeadMode)currentMode).ShowGameOver();
    }

    private void Start()
    {
        guiCamera = MasterSceneController.Instance.GUIData.GUICamera;
        trackManager = MasterSceneController.Instance.TrackManager;

        grapple = MasterSceneController.Instance.Grapple;
        gun = grapple.Gun;
        relativeGunPosition = gun.localPosition - chassis.Transform.localPosition;

        InitializeAnimation();
        ResetWheels();

        // Without a SceneManager, the reset and opening sequence run straight from Start.
        if (Singleton<SceneManager>.Instance == null)
        {
            // While developing scenes in isolation, simulates a level restart

            ManualReset();
            Wheelie();
        }
    }

    public void ToggleExhaust()
    {
        ExhaustTransform.gameObject.SetActive(!ExhaustTransform.gameObject.activeSelf);
    }

    public void ToggleHeadlights()
    {
        HeadlightTransform.gameObject.SetActive(!HeadlightTransform.gameObject.activeSelf);
    }

    private bool TouchCollectible()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitPoint;

        if (Physics.Raycast(ray, out hitPoint, 500.0f))
        {
            if (hitPoint.collider.tag == Tag.Touchable)
            {
                Touchable touchable = hitPoint.collider.GetComponent<Touchable>();
                touchable.Touch();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Casts up to 500 units from the GUI camera through the pointer; the first collider hit counts
    /// only if it is tagged Touchable, in which case it is touched and the input is consumed.
    /// </summary>
    private bool TouchGUIElement()
    {
        if (guiCamera == null)
        {
            return false;
        }

        Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitPoint;

        if (Physics.Raycast(ray, out hitPoint, 500.0f))
        {
            if (hitPoint.collider.tag == Tag.Touchable)
            {
                Touchable touchable = hitPoint.collider.GetComponent<Touchable>();
                touchable.Touch();
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        if (BaseSpeed < maximumBaseSpeed)
        {
            BaseSpeed += Time.deltaTime * globalAcceleration;
        }
        // The clamp also pulls down a BaseSpeed that WarpSequence set above the maximum.
        BaseSpeed = Mathf.Min(BaseSpeed, maximumBaseSpeed);

        // The mode updates after the speed ramp, so it sees this frame's BaseSpeed.
        currentMode.ManualUpdate();

        UpdateTravelledDistance();
    }

    public void UpdateTravelledDistance()
    {
        odometer.Distance = chassis.FullTravelledDistance;
    }

    public void Warp(int distance, float baseSpeed)
    {
        StartCoroutine(WarpSequence(distance, baseSpeed));
    }

    private IEnumerator WarpSequence(int distance, float baseSpeed)
    {	
		// Picks the zone before the fade; ApplyCurrentZone only applies it once the screen is
		// covered.
		trackManager.SetRandomZone();
		BaseSpeed = baseSpeed;			
						
        // For the whole sequence the floor generator produces straight floor and keeps power-up
        // and obstacle pools locked; both are released after the fade-out.
        trackManager.FloorGenerator.AddFloorTypeLock(dummyTrackElement, FloorType.Straight);
        trackManager.FloorGenerator.LockPool(PoolType.Powerup, PoolType.Obstacle);

        // Kinematic so physics and the velocity cap in FixedUpdate leave the chassis alone while
        // it is moved.
        chassis.rigidbody.isKinematic = true;
        warp.gameObject.SetActive(true);

        Singleton<SoundManager>.Instance.Play(AudioType.PowerUp);

        float alpha = 0.0f;
        Color color = warp.color;


        // The alpha grows by the frame time until it reaches 1, so the fade takes about a second
        // and can overshoot slightly, for example from 0.98 by 0.03 to 1.01.
        do
        {
            alpha += Time.deltaTime;
            color.a = alpha;
            warp.color = color;
            yield return null;
        } while (alpha < 1.0f);

        Vector3 position = chassis.Transform.position;

        // Jumps the chassis 5000 units along x while the warp sprite covers the screen.
        position.x += 5000.0f;
        chassis.Transform.position = position;
        chassis.CenterVertically();

        // Sets PreviousPosition to the new position, so that component's previous position no
        // longer refers to the point before the jump.
        chassis.DontGoThroughThings.PreviousPosition = position;

        // Credits the distance argument to the chassis's travelled distance.
        chassis.TravelledDistanceBonus = distance;

        PlayAnimation(PlayerAnimationType.Jump);
		
		trackManager.ApplyCurrentZone();
		
        // Places a random transition-end entity for the new zone at the chassis's x, when the pool
        // has one.
        ZoneFloorPair key = new ZoneFloorPair(trackManager.CurrentZone, FloorType.TransitionEnd);
        ZoneEntity entity = trackManager.ZoneEntityPool.GetRandom(key);
        if (entity != null)
        {
            entity.Transform.SetX(chassis.Transform.position.x);
            entity.CurrentKey = key;
            entity.Activate();
        }

        chassis.rigidbody.isKinematic = false;

        // Fades out from wherever the fade-in stopped, so it lasts about as long.
        do
        {
            alpha -= Time.deltaTime;
            color.a = alpha;
            warp.color = color;
            yield return null;
        } while (alpha > 0.0f);

        warp.gameObject.SetActive(false);

        trackManager.FloorGenerator.RemoveFloorTypeLock(dummyTrackElement);
        trackManager.FloorGenerator.UnlockPool(PoolType.Powerup, PoolType.Obstacle);
    }

    /// <summary>
    /// Started by name so it can be stopped by name; ManualReset's StopAllCoroutines also stops it.
    /// </summary>
    public void Wheelie()
    {
        if (!freezeChopper)
        {
            StartCoroutine("WheelieSequence");
        }
    }

    private IEnumerator WheelieSequence()
    {
        // Locks animations and disables input for the whole opening; the Jump, Land and Ride calls
        // pass ignoreLock to get through.
        lockedAnimations = true;
        SoulMultiplier = 1;

        ResetWheels();

        PlayerFlags.CanReceiveInput = false;

        Singleton<SoundManager>.Instance.Play(AudioType.BikeStart);

        // Waits one frame before the first animation plays.
        yield return null;
        
        PlayAnimation(PlayerAnimationType.Jump, false, true);

        BaseSpeed = defaultSpeed;
        Acceleration = DefaultAcceleration;

        // Input and animations unlock only after Land plays and Ride has been queued behind it.
        yield return new WaitForSeconds(1.5f);
        PlayAnimation(PlayerAnimationType.Land, false, true);
        PlayAnimation(PlayerAnimationType.Ride, true, true);

        PlayerFlags.CanReceiveInput = true;

        lockedAnimations = false;
    }
}

/// <summary>
/// Global static state shared by the controller, its modes and other objects such as ShadowRay;
/// values persist until Initialize runs.
/// </summary>
public static class PlayerFlags
{
    public static bool CanCollide
    {
        get;
        set;
    }

    public static bool CanGrapple
    {
        get;
        set;
    }

    public static bool CanJump
    {
        get;
        set;
    }

    public static bool CanMoveVertically
    {
        get;
        set;
    }

    public static bool CanReceiveInput
    {
        get;
        set;
    }

    public static bool CanRideWalls
    {
        get;
        set;
    }

    public static bool CanRotateAutomatically
    {
        get;
        set;
    }

    public static bool CanWreckingBall
    {
        get;
        set;
    }

    public static bool PressedGrapple
    {
        get;
        set;
    }

    public static bool PressedJump
    {
        get;
        set;
    }

    public static bool PressedWreckingBall
    {
        get;
        set;
    }

    public static bool PressingJump
    {
        get;
        set;
    }

    public static bool PressingWreckingBall
    {
        get;
        set;
    }

    public static bool Attached
    {
        get;
        set;
    }

    public static bool CameraLocked
    {
        get;
        set;
    }

    public static bool ChallengeArea
    {
        get;
        set;
    }

    public static bool ClearedGap
    {
        get;
        set;
    }

    public static bool Dead
    {
        get;
        set;
    }

    public static bool DoubleJumping
    {
        get;
        set;
    }

    public static bool Grappling
    {
        get;
        set;
    }

    public static bool Grounded
    {
        get;
        set;
    }

    public static bool Hooked
    {
        get;
        set;
    }

    public static bool InTrainSequence
    {
        get;
        set;
    }

    public static bool IsFalling
    {
        get;
        set;
    }

    public static bool Jumping
    {
        get;
        set;
    }

    public static bool JumpingToWall
    {
        get;
        set;
    }

    public static bool PowerUpOngoing
    {
        get;
        set;
    }

    public static bool Sinking
    {
        get;
        set;
    }

    public static bool SwappedControls
    {
        get;
        set;
    }

    public static bool TextTargetsEnabled
    {
        get;
        set;
    }

    public static bool WreckedWhileAirborne
    {
        get;
        set;
    }

    public static bool Wrecking
    {
        get;
        set;
    }

    public static bool ClimbingCamera
    {
        get;
        set;
    }

    public static bool FloorTransitionCamera
    {
        get;
        set;
    }

    public static bool HookZoneCamera
    {
        get;
        set;
    }

    public static bool InvertedClimbingCamera
    {
        get;
        set;
    }

    public static bool ZoomedOutCamera
    {
        get;
        set;
    }

    public static bool PauseState
    {
        get;
        set;
    }

    /// <summary>
    /// Clears both one-shot presses and held presses.
    /// </summary>
    public static void ClearInput()
    {
        PressedGrapple = false;
        PressedJump = false;
        PressedWreckingBall = false;
        PressingJump = false;
        PressingWreckingBall = false;
    }

    public static void Initialize()
    {
        // Reflection sets every public property of this class to false, so any new flag is reset
        // without being added here.
        foreach (PropertyInfo property in typeof(PlayerFlags).GetProperties())
        {
            property.SetValue(null, false, null);
        }

        CanCollide = true;
        CanGrapple = true;
        CanJump = true;
        CanMoveVertically = true;
        CanRotateAutomatically = true;
        CanWreckingBall = true;

        Attached = true;
        Grounded = true;
        TextTargetsEnabled = true;

        // The controls preference is reloaded from storage on each reset.
        SwappedControls = PlayerPreference.SwappedControls.GetBool();
    }
}
