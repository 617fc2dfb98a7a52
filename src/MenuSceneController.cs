/*
 * Drives the menu scene and exposes it through a static Instance. Activate switches music to the
 * menu track, opens the menu at OpenSection and hides the everyplayUIElements objects. Under a
 * SceneManager it also calls the master scene's Preview, so the game scene shows behind the menu.
 */
using UnityEngine;

public class MenuSceneController : SceneController
{
	[SerializeField]
	private MainMenu menu;

	[SerializeField]
	private GameObject[] everyplayUIElements;

	public static MenuSceneController Instance { get; private set; }

	public MainMenu Menu
	{
		get
		{
			return this.menu;
		}
	}

	public MenuSectionType OpenSection { get; set; }

	public override void Activate()
	{
		base.Activate();
		Singleton<SoundManager>.Instance.PauseAll(AudioSourcePoolType.Music);
		Singleton<SoundManager>.Instance.Resume(AudioType.Menu);
		this.menu.Activate(this.OpenSection);
		// OpenSection is used once: set it before activation to open that section, and it is
		// cleared to None so the next activation opens without a section.
		this.OpenSection = MenuSectionType.None;
		if (Singleton<SceneManager>.Instance != null)
		{
			MasterSceneController.Instance.Preview();
		}
		foreach (GameObject uiElement in this.everyplayUIElements)
		{
			uiElement.SetActive(false);
		}
	}

	protected override void Awake()
	{
		// base.Awake runs here before the duplicate check, which is the reverse of the order in
		// MasterSceneController.
		base.Awake();
		// A duplicate destroys its own GameObject and leaves Instance as it was.
		if (MenuSceneController.Instance != null && MenuSceneController.Instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		this.OpenSection = MenuSectionType.None;
		MenuSceneController.Instance = this;
	}

	public override void Deactivate()
	{
		base.Deactivate();
		Singleton<SoundManager>.Instance.Pause(AudioType.Menu);
	}
}
