/*
 * Drives the whole game from boot through the main menu, its settings and the pause menu by
 * clicking named objects and stepping time, then checks scenes, positions, volumes and saved
 * preferences. Small helpers read state by object name: Open clicks and waits 3 s per button, Y
 * and OnScreen read position and visibility, SlideTo drags a slider knob and Volume reads an
 * AudioSource. The settings fact changes preferences, calls Boot to restart, and checks that the
 * values come back. Pause facts assume a run started through StartRun.
 */
using System;
using Soomla;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, the main menu and its settings, and the pause menu.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// GameObject.Find skips inactive objects, so this is true only while an active object of that
	/// name exists.
	/// </summary>
	private static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>Clicks each button in turn, waiting for what it opens to slide in.</summary>
	private static void Open(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Click(button);
			Wait(3);
		}
	}

	private static float Y(string name) { return GameObject.Find(name).transform.position.y; }

	private static bool OnScreen(string name) { return Program.OnScreen(Find<Collider>(name)); }

	[Fact]
	public void BootFillsTheBarPlaysTheMovieSignsInAndOpensTheMenu()
	{
		float scale = 0f;
		string printed = Printed(() =>
		{
			Load();
			Engine.Step();
			Transform bar = GameObject.Find("Load Bar").transform;
			// At most 360 frames, stopping once the bar is destroyed; scale keeps the last width
			// seen, which must have reached 1.
			for (int frame = 0; frame < 360 && bar != null; frame++)
			{
				scale = bar.localScale.x;
				Engine.Step();
			}
		});
		Assert.Equal(1f, scale, 2);

		Assert.Contains("intro.mp4", printed);
		Assert.True(SceneManager.Instance.ContainsSceneController(SceneType.Menu));
		Assert.True(SceneManager.Instance.ContainsSceneController(SceneType.Master));
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(SceneType.Menu, CurrentScene);
		Assert.True(MenuSceneController.Instance.gameObject.activeInHierarchy);
		Assert.True(Shown("Play"));

		// A scene controller that wakes a second time destroys itself and leaves the first in charge.
		MenuSceneController menu = MenuSceneController.Instance;
		MasterSceneController master = MasterSceneController.Instance;
		Engine.BeginSceneBuild();
		// The copies are built with the running instances' values and must remove themselves
		// without replacing either Instance.
		new GameObject("Menu Copy").AddComponent<MenuSceneController>().Set("mainSceneCamera", menu.MainSceneCamera);
		new GameObject("Master Copy").AddComponent<MasterSceneController>();
		Engine.EndSceneBuild();
		Wait(0.1f);
		Assert.Null(GameObject.Find("Menu Copy"));
		Assert.Same(menu, MenuSceneController.Instance);
		Assert.Same(master, MasterSceneController.Instance);
	}

	[Fact]
	public void MenuOpensAndClosesSectionsTogglesTheIndexAndPlaySlidesItAway()
	{
		// The closed panel's y; opening moves it to -hiddenIndex, so the open and closed positions
		// mirror about y 0.
		float hiddenIndex = Y("Index Panel");
		Assert.True(OnScreen("Index"));
		Assert.False(OnScreen("Settings"));
		Open("Index");
		Assert.Equal(-hiddenIndex, Y("Index Panel"), 0);
		Assert.True(OnScreen("Settings") && OnScreen("Store") && OnScreen("Index"));
		Open("Index");
		Assert.Equal(hiddenIndex, Y("Index Panel"), 0);

		Open("Settings");
		Assert.True(Shown("Settings Section"));
		// Only one section is shown at a time: opening Store hides Settings.
		Open("Store");
		Assert.False(Shown("Settings Section"));
		Assert.True(Shown("Store Section"));
		// Each store page replaces the store section, and its back button brings the store section
		// back.
		foreach (string page in new[] { "Currency", "Multiplier", "Skins" })
		{
			Open(page);
			Assert.True(Shown(page + " Section"));
			Assert.False(Shown("Store Section"));
			Open("Back " + page + " Section");
			Assert.False(Shown(page + " Section"));
			Assert.True(Shown("Store Section"));
		}
		float tireShown = GameObject.Find("Section Tire").transform.position.x;
		Open("Store");
		Assert.False(Shown("Store Section"));
		// Closing the store moves the tire to the mirror of its shown x.
		Assert.Equal(-tireShown, GameObject.Find("Section Tire").transform.position.x, 0);

		// A quick second tap closes the index, and Play right after a close slides it away and starts the ride.
		Click("Index");
		Wait(0.3f);
		Open("Index");
		Assert.Equal(hiddenIndex, Y("Index Panel"), 0);
		Open("Index");
		// Play is pressed 0.5 s after a close starts, while the panel may still be moving.
		Click("Index");
		Wait(0.5f);
		Transform logo = GameObject.Find("Logo").transform, index = GameObject.Find("Index Panel").transform;
		Click("Play");
		Wait(4);
		// After Play the logo rises to y 600 and the index panel goes above 320, off the menu.
		Assert.Equal(600f, logo.position.y, 0);
		Assert.True(index.position.y > 320f);
		Assert.Equal(SceneType.Master, CurrentScene);
		Assert.True(Master.gameObject.activeInHierarchy);
		Assert.False(MenuSceneController.Instance.gameObject.activeInHierarchy);
	}

	/// <summary>A finger put on the slider's knob, dragged to that share of its track and lifted.</summary>
	private static void SlideTo(string slider, float offset)
	{
		// Screen points are computed through the camera that renders the slider.
		Camera camera = Scenes.CameraOf(GameObject.Find(slider));
		Vector3 track = GameObject.Find(slider).GetComponent<Collider>().bounds.center;
		Program.Press(camera.WorldToScreenPoint(GameObject.Find(slider + " Knob").transform.position));
		// The track is taken as 250 units wide about the collider's centre: offset 0.8 puts the
		// finger (0.8 − 0.5) × 250 = 75 units right of centre.
		Input.SetMousePosition(camera.WorldToScreenPoint(track + Vector3.right * (offset - 0.5f) * 250f));
		Wait(0.1f);
		Release();
	}

	private static float Volume(AudioType type)
	{
		// Returns the volume of the first source whose clip is named after the audio type; the
		// type must already have played.
		foreach (AudioSource source in SoundManager.Instance.GetComponents<AudioSource>())
			if (source.clip.name == type.ToString()) return source.volume;
		throw new InvalidOperationException(type + " never played");
	}

	[Fact]
	public void SettingsKeepVolumesSwappedControlsAndTheTutorialSettingAcrossARestart()
	{
		// Removing the key makes this a first start with no tutorial choice saved.
		PlayerPrefs.DeleteKey(PlayerPreference.ShowTutorial.ToString());
		Open("Settings");
		// A first start shows the volume that plays: full, the knob at the right end of its track.
		Assert.Equal(1f, Volume(AudioType.Menu), 2);
		// More than 100 units right of the slider's centre puts the knob at the right end,
		// matching full volume.
		Assert.True(GameObject.Find("Music Knob").transform.position.x > GameObject.Find("Music").transform.position.x + 100f);
		SlideTo("Music", 0.8f);
		SlideTo("Effects", 0.2f);
		Assert.Equal(0.8f, Volume(AudioType.Menu), 2);
		float jumpSide = GameObject.Find("Jump Side").transform.position.x;
		Click("Swap Controls");
		// Swapping moves Action Side to where Jump Side was and sets the flag.
		Assert.Equal(GameObject.Find("Action Side").transform.position.x, jumpSide, 0);
		Assert.True(PlayerFlags.SwappedControls);
		Assert.Equal("checked", Find<SpriteRenderer>("Play Tutorial").sprite.name);
		Click("Play Tutorial");
		Assert.False(PlayerPreference.ShowTutorial.GetBool());

		// Boot restarts, so everything below is read back from saved preferences.
		Boot();
		Assert.Equal(0.8f, Volume(AudioType.Menu), 2);
		Assert.Equal(0.8f, PlayerPreference.MusicVolume.GetFloat(), 2);
		Open("Index");
		// The effects volume is read from the sound that opening the index plays.
		Assert.Equal(0.2f, Volume(AudioType.IndexOpen), 2);
		Open("Index", "Settings");
		Assert.Equal(jumpSide, GameObject.Find("Action Side").transform.position.x, 0);
		Assert.Equal("unchecked", Find<SpriteRenderer>("Play Tutorial").sprite.name);

		// Swapped, the left half of the screen jumps.
		StartRun();
		Wait(2);
		float ground = Master.Chassis.Transform.position.y;
		// With the controls swapped, Touch(true) on the left half must lift the bike more than 20
		// units within 0.3 s.
		Touch(true);
		Wait(0.3f);
		Assert.True(Master.Chassis.Transform.position.y > ground + 20f);
		Release();
	}

	[Fact]
	public void PauseStopsTimeAndItsMenuResumesRidesAgainOrGoesToTheMenu()
	{
		StartRun();
		Wait(2);
		Click("Pause");
		// Pause sets timeScale to 0, and the distance stays frozen across a further second.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("Pause Menu"));
		float distance = Master.Chassis.FullTravelledDistance;
		Wait(1);
		Assert.Equal(distance, Master.Chassis.FullTravelledDistance);

		Click("Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown("Pause Menu"));
		Wait(1);
		Assert.True(Master.Chassis.FullTravelledDistance > distance);

		Click("Pause");
		// Restart brings timeScale back, starts a new run with less distance and shows the
		// tutorial again.
		Click("Restart");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(SceneType.Master, CurrentScene);
		Assert.True(Master.Chassis.FullTravelledDistance < distance);
		Assert.True(Shown("Tutorial"));

		// A touch dismisses the tutorial before pausing again.
		Touch(false);
		Release();
		Click("Pause");
		// Quit restores timeScale to 1 and returns to the menu, where after 4 s the logo is back
		// at y 150.
		Click("Quit");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(SceneType.Menu, CurrentScene);
		Wait(4);
		Assert.Equal(150f, Y("Logo"), 0);
		Assert.True(Shown("Play"));
	}
}
