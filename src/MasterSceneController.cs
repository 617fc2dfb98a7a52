/*
 * Drives the gameplay scene and exposes it through a static Instance set in Awake. Other
 * components fill in the player, camera, track, parallax, chassis and grapple references through
 * the public setters. Activate resets the scene and starts a run with the tutorial shown. Preview
 * sets the scene up as a backdrop with the in-run HUD and tutorial hidden. OnSkipTutorial switches
 * from the tutorial to the in-run HUD. ManualReset resets the player, camera and, when present and
 * enabled, the parallax.
 */
using System;
using System.Collections;
using UnityEngine;

public class MasterSceneController : SceneController
{
	[SerializeField]
	private MasterGUIData guiData;

	[SerializeField]
	private LayerMask groundMask;

	[SerializeField]
	private LayerMask ignoreIfGroundedMask;

	public static MasterSceneController Instance { get; private set; }

	public MainCamera MainCamera { get; set; }

	public PlayerController PlayerController { get; set; }

	public MasterGUIData GUIData
	{
		get
		{
			return this.guiData;
		}
	}

	public ParallaxManager ParallaxManager { get; set; }

	public TrackManager TrackManager { get; set; }

	public Chassis Chassis { get; set; }

	public Grapple Grapple { get; set; }

	public LayerMask GroundMask
	{
		get
		{
			return this.groundMask;
		}
	}

	public LayerMask IgnoreIfGroundedMask
	{
		get
		{
			return this.ignoreIfGroundedMask;
		}
	}

	public override void Activate()
	{
		// The root is activated before ManualReset, so the reset runs on active objects.
		base.transform.root.gameObject.SetActive(true);
		this.ManualReset();
		Singleton<SoundManager>.Instance.PauseAll(AudioSourcePoolType.Music);
		Singleton<SoundManager>.Instance.Play(AudioType.Game, 1f);
		this.GUIData.NightVision.SetZone(ZoneType.Hell);
		this.GUIData.Tutorial.SetActive(true);
		this.GUIData.TutorialBackground.Activate();
		this.GUIData.Warning.enabled = false;
		// With no SceneManager, the scene is running on its own. The tutorial is skipped at once
		// and the track resumes a frame later through DelayedActivate. Under a SceneManager the
		// track resumes immediately and the tutorial stays up.
		if (Singleton<SceneManager>.Instance == null)
		{
			this.OnSkipTutorial();
			base.StartCoroutine(this.DelayedActivate());
		}
		else
		{
			this.TrackManager.Resume();
		}
	}

	/// <summary>
	/// Keeps one instance; a duplicate destroys its own GameObject and leaves Instance as it was.
	/// </summary>
	protected override void Awake()
	{
		if (MasterSceneController.Instance != null && MasterSceneController.Instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		MasterSceneController.Instance = this;
		base.Awake();
		this.GUIData.Initialize();
	}

	public override void Deactivate()
	{
		base.Deactivate();
		// Leaving the scene blocks player input until something sets the flag again.
		PlayerFlags.CanReceiveInput = false;
	}

	private IEnumerator DelayedActivate()
	{
		// Yielding null defers Resume to the next frame instead of running it inside Activate.
		yield return null;
		this.TrackManager.Resume();
	}

	public override void ManualReset()
	{
		base.ManualReset();
		this.PlayerController.ManualReset();
		this.MainCamera.ManualReset();
		// The parallax is optional here: a null or disabled manager is left untouched.
		if (this.ParallaxManager != null && this.ParallaxManager.enabled)
		{
			this.ParallaxManager.ManualReset();
		}
	}

	public void OnSkipTutorial()
	{
		this.GUIData.SetIngameVisibility(true);
		this.GUIData.Tutorial.SetActive(false);
		// The player is put into a wheelie as gameplay begins, and every multiplier button is
		// activated below.
		this.PlayerController.Wheelie();
		foreach (Touchable touchable in this.GUIData.MultiplierButtons)
		{
			touchable.Activate();
		}
	}

	public void Preview()
	{
		this.ManualReset();
		this.TrackManager.ZoneEntityPool.ManualReset(true, true);
		this.TrackManager.PowerUpPool.ManualReset(true, true);
		this.GUIData.NightVision.SetZone(ZoneType.Hell);
		this.ParallaxManager.SetSetup(ZoneType.Hell);
		base.transform.root.gameObject.SetActive(true);
		this.MainCamera.gameObject.SetActive(true);
		// Hiding the in-run HUD also hides the revive button, so the previewed scene shows no
		// gameplay controls.
		this.GUIData.SetIngameVisibility(false);
		this.GUIData.Tutorial.SetActive(false);
		this.GUIData.Warning.enabled = false;
	}

	protected override void Start()
	{
		base.Start();
		this.PlayerController.MoveSpeed = 0f;
	}
}
