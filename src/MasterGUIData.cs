/*
 * Holds the inspector-assigned references to the master scene's HUD, tutorial and menus and
 * exposes them read-only, so the scene controller reaches all of them through one serialized
 * object. Initialize only forwards to the game-over menu. SetIngameVisibility switches the in-run
 * HUD as a group: the pause button, odometer, soul counter text and image, and the multiplier
 * buttons, and hiding it also hides the revive button.
 */
using System;
using UnityEngine;

[Serializable]
public class MasterGUIData
{
	[SerializeField]
	private GUIText currentSoulsHUD;

	[SerializeField]
	private SpriteRenderer currentSoulsImgHUD;

	[SerializeField]
	private Transform gui;

	[SerializeField]
	private Camera guiCamera;

	[SerializeField]
	private NightVision nightVision;

	[SerializeField]
	private Transform nonGUITextures;

	[SerializeField]
	private GameObject pauseButton;

	[SerializeField]
	private Transform realPositionMarker;

	[SerializeField]
	private ReviveButton reviveButton;

	[SerializeField]
	private ScreenText screenText;

	[SerializeField]
	private SpriteRenderer warning;

	[SerializeField]
	private GameOverMenu gameOverMenu;

	[SerializeField]
	private GameObject tutorial;

	[SerializeField]
	private Tutorial tutorialBackground;

	[SerializeField]
	private Touchable[] multiplierButtons;

	[SerializeField]
	private Odometer odometer;

	public GUIText CurrentSoulsHUD
	{
		get
		{
			return this.currentSoulsHUD;
		}
	}

	public SpriteRenderer CurrentSoulsImgHUD
	{
		get
		{
			return this.currentSoulsImgHUD;
		}
	}

	public Transform GUI
	{
		get
		{
			return this.gui;
		}
	}

	public Camera GUICamera
	{
		get
		{
			return this.guiCamera;
		}
	}

	public NightVision NightVision
	{
		get
		{
			return this.nightVision;
		}
	}

	public Transform NonGUITextures
	{
		get
		{
			return this.nonGUITextures;
		}
	}

	public GameObject PauseButton
	{
		get
		{
			return this.pauseButton;
		}
	}

	public Transform RealPositionMarker
	{
		get
		{
			return this.realPositionMarker;
		}
	}

	public ReviveButton ReviveButton
	{
		get
		{
			return this.reviveButton;
		}
	}

	public ScreenText ScreenText
	{
		get
		{
			return this.screenText;
		}
	}

	public SpriteRenderer Warning
	{
		get
		{
			return this.warning;
		}
	}

	public GameObject Tutorial
	{
		get
		{
			return this.tutorial;
		}
	}

	public Tutorial TutorialBackground
	{
		get
		{
			return this.tutorialBackground;
		}
	}

	public Touchable[] MultiplierButtons
	{
		get
		{
			return this.multiplierButtons;
		}
	}

	public Odometer Odometer
	{
		get
		{
			return this.odometer;
		}
	}

	public void Initialize()
	{
		// Needs the serialized gameOverMenu reference to be assigned. MasterSceneController.Awake
		// calls this once its singleton check passes.
		this.gameOverMenu.Initialize();
	}

	public void SetIngameVisibility(bool visible)
	{
		this.PauseButton.SetActive(visible);
		this.Odometer.gameObject.SetActive(visible);
		this.CurrentSoulsHUD.enabled = visible;
		this.CurrentSoulsImgHUD.enabled = visible;
		foreach (Touchable touchable in this.multiplierButtons)
		{
			// A multiplier button is shown only when the HUD is visible and the button's own
			// Visible flag is true. Showing the HUD therefore does not bring back a button marked
			// as not visible.
			touchable.gameObject.SetActive(visible && touchable.Visible);
		}
		// The revive button is only ever switched off here, so showing the HUD leaves its current
		// state unchanged.
		if (!visible)
		{
			this.ReviveButton.gameObject.SetActive(false);
		}
	}
}
