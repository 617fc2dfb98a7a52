/*
 * Handles the player's death and revival. Hitting an enemy, destructible, indestructible or
 * obstacle leads to Crash, a sinking segment leads to Sink, and Fall is called from outside. Each
 * path sets PlayerFlags.Dead once, raises the death event and ends in Die. Die resets pools,
 * blocks input, waits, then shows either the revive button or the game over menu. Revive brings
 * the player back riding a forced turbo power-up and clears Dead only after the turbo has landed.
 * trackManager and reviveButton are set in Start, so the death paths rely on Start having run.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class DeadMode : PlayerMode
{
    /// <summary>
    /// Shown by ShowGameOver when no revive is offered.
    /// </summary>
    [SerializeField]
    private GameOverMenu gameOverMenu;
    private TrackManager trackManager;

    [SerializeField]
    private PowerUpTurbo powerUpTurbo;

    /// <summary>
    /// Activated at the end of Die when the revive item is available.
    /// </summary>
    private ReviveButton reviveButton;
    [SerializeField]
    private StoreSingleUseVG reviveItem;

    public override void CollideWith(Enemy enemy)
    {
        this.Crash(AudioType.Explosion, 2.0f);
    }

    public override void CollideWith(Destructible destructible)
    {
        this.Crash(AudioType.Explosion, 2.0f);
    }

    public override void CollideWith(Indestructible indestructible)
    {
        this.Crash(AudioType.Explosion, 2.0f);
    }

    public override void CollideWith(SinkingSegment lava)
    {
        this.StartCoroutine(this.Sink());
    }

    public override void CollideWith(Obstacle obstacle)
    {
        this.Crash(AudioType.Explosion, 2.0f);
    }

    /// <summary>
    /// The Dead guard turns repeated hits into no-ops, so only the first collision plays effects
    /// and starts Die.
    /// </summary>
    private void Crash(AudioType type, float delay)
    {
        if (PlayerFlags.Dead)
            return;
        PlayerFlags.Dead = true;
        this.Gun.SetActiveChildren(false);
        this.PlayerController.PlayerShadow.SetVisible(false);
        this.PlayerController.CurrentSpeed = 0;
        // CanCollide stays false until the very end of Revive.
        PlayerFlags.CanCollide = false;
        this.RaiseOnPlayerDies();        
        // Random.Range with int arguments excludes the upper bound, so it returns 0 or 1 and each
        // animation plays about half the time.
        this.PlayerController.PlayAnimation(Random.Range(0, 2) == 1 ? PlayerAnimationType.AnimationCrash : PlayerAnimationType.Dead_Thread, false, true);        
        this.StartCoroutine(this.Die(delay, type));
    }

    /// <summary>
    /// Shared tail of Crash (2 s delay), Fall (1 s) and Sink (0 s, since Sink has already spent 5 s
    /// animating).
    /// </summary>
    private IEnumerator Die(float delay, AudioType type = AudioType.None)
    {
        this.trackManager.PowerUpPool.ManualReset(true);
        Singleton<SoundManager>.Instance.StopCoroutine("LaunchMusic");
        if ((Singleton<SoundManager>.Instance != null) && (type != AudioType.None))
            Singleton<SoundManager>.Instance.Play(type, 1.0f);
        this.PlayerController.StopAllCoroutines();
        this.PlayerController.PlayerShadow.SetVisible(false);
        PlayerFlags.Dead = true;
        this.trackManager.ZoneEntityPool.ManualReset(false);
        PlayerFlags.CanReceiveInput = false;
        // After the delay, the player either gets a revive prompt or goes straight to game over.
        yield return new WaitForSeconds(delay);
        if(LocalStoreInfo.IsItemAvailable(this.reviveItem.ItemId))
            this.reviveButton.Activate();
        else
            this.ShowGameOver();
    }

    public override void EnableMode(PlayerModeType lastMode, PlayerModeArgs args)
    {
        this.Grapple.DisablePreview();
    }

    /// <summary>
    /// Unlike Crash, this skips the crash animation, gun, shadow and speed changes and only marks
    /// death and starts Die.
    /// </summary>
    public void Fall()
    {
        if (PlayerFlags.Dead)
            return;
        PlayerFlags.Dead = true;
        this.RaiseOnPlayerDies();
        this.StartCoroutine(this.Die(1.0f, AudioType.Explosion));        
    }

    /// <summary>
    /// Coroutine. Dead stays true and CanCollide false through the 3 s wait and the turbo landing,
    /// so the player can't die again mid-revive.
    /// </summary>
    public IEnumerator Revive()
    {
        Singleton<SoundManager>.Instance.Play(AudioType.PowerUp, 1.0f);
        PlayerFlags.PowerUpOngoing = true;
        this.Gun.SetActiveChildren(true);
        this.Grapple.ManualReset();
        this.PlayerController.AnimationLayer = string.Empty;
        this.PlayerController.CurrentSpeed = this.PlayerController.TargetSpeed;
        this.trackManager.FloorGenerator.LockPool(PoolType.Obstacle);
        this.trackManager.FloorGenerator.LockPool(PoolType.Powerup);
        this.trackManager.PowerUpPool.ManualReset(true, true);
        this.trackManager.ObstaclePool.ManualReset(true, true);
        this.trackManager.FloorGenerator.LockPool(PoolType.Obstacle);
        this.trackManager.FloorGenerator.LockPool(PoolType.Powerup);
        // The lock is keyed by powerUpTurbo and is removed with the same key after landing.
        this.trackManager.FloorGenerator.AddFloorTypeLock(this.powerUpTurbo, FloorType.Straight);        
        this.powerUpTurbo.ForceCollect();
        this.PlayerController.SetMode(PlayerModeType.Riding);
        PlayerFlags.CanCollide = false;
        yield return new WaitForSeconds(3.0f);
        yield return this.StartCoroutine(this.powerUpTurbo.Land(true));
        this.trackManager.FloorGenerator.RemoveFloorTypeLock(this.powerUpTurbo);
        this.powerUpTurbo.Release(true);
        this.trackManager.FloorGenerator.UnlockPool(PoolType.Obstacle);
        this.trackManager.FloorGenerator.UnlockPool(PoolType.Powerup);
        PlayerFlags.PowerUpOngoing = false;
        PlayerFlags.Dead = false;
        PlayerFlags.CanCollide = true;
    }

    public void ShowGameOver()
    {
		Singleton<SoundManager>.Instance.Play (AudioType.GameOver, 1.0f);
        this.PlayerController.MoveSpeed = 0;
        this.RaisePostPlayerDies();
        this.gameOverMenu.Show();
    }

    /// <summary>
    /// Coroutine. It uses the same Dead guard as Crash, exiting with yield break.
    /// </summary>
    private IEnumerator Sink()
    {
        if (PlayerFlags.Dead)
            yield break;
        PlayerFlags.Dead = true;
        this.RaiseOnPlayerDies();
        float currentSpeed = this.PlayerController.CurrentSpeed;
        // With the rigidbody kinematic, the per-frame Translate below drives the chassis instead
        // of physics.
        this.Chassis.Rigidbody.isKinematic = true;
        this.PlayerController.PlayAnimation(PlayerAnimationType.Sink, false, true);
        Chassis chassis = this.Chassis;
        chassis.Transform.localRotation = Quaternion.identity;
        float delay = 5f;
        float start = Time.time;
        while (start + delay > Time.time)
        {
            // Speed eases toward 0. At 60 fps the factor is 5/60 ≈ 0.083, so speed falls about 8%
            // per frame while the chassis drops 25 units per second for 5 s.
            currentSpeed = Mathf.Lerp(currentSpeed, 0, 5 * Time.deltaTime);
            chassis.Transform.Translate(currentSpeed * Time.deltaTime, -25 * Time.deltaTime, 0);
            this.PlayerController.CurrentSpeed = currentSpeed;
            this.PlayerController.RotateWheels(50, 1);
            yield return null;
        }
        this.StartCoroutine(this.Die(0f));
    }

    protected override void Start()
    {
        base.Start();
        this.trackManager = MasterSceneController.Instance.TrackManager;
        this.reviveButton = MasterSceneController.Instance.GUIData.ReviveButton;
    }    
}
