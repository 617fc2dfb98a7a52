using System;
using System.IO;
using Soomla;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Each test starts a fresh world with fresh preferences, loads the host's scenes and boots into
/// the main menu, then drives the game through input and frames as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		PlayerPrefs.FilePath = prefsFile;
		// A player who has turned the tutorial track off; a new player's tests delete the setting.
		PlayerPreference.ShowTutorial.SetBool(false);
		Boot();
	}

	/// <summary>Empties the world and boots again, as a restart of the game does; preferences stay.</summary>
	protected static void Boot(Action arrange = null)
	{
		Load(arrange);
		Wait(6);
	}

	/// <summary>Empties the world, lets the test arrange the device, then loads the first scene.</summary>
	protected static void Load(Action arrange = null)
	{
		Engine.Reset();
		Social.Reset();
		StoreController.Reset();
		FB.Reset();
		Random.seed = 1;
		if (arrange != null) arrange();
		Scenes.Register();
		SceneType.Loading.Load();
	}

	/// <summary>What the action prints to standard output.</summary>
	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsFile);
	}

	protected static void Wait(float seconds) { Engine.Advance(seconds); }

	protected static void Click(string name) { Program.Click(name); }

	/// <summary>A finger held on the left or right half of the screen.</summary>
	protected static void Touch(bool left)
	{
		Program.Press(new Vector3(Screen.width * (left ? 0.25f : 0.75f), Screen.height * 0.5f, 0f));
	}

	protected static void Release() { Program.Release(); }

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static SceneType CurrentScene { get { return SceneManager.Instance.CurrentScene; } }

	protected static MasterSceneController Master { get { return MasterSceneController.Instance; } }

	protected static PlayerController Player { get { return Master.PlayerController; } }

	/// <summary>Play from the main menu; the touch that follows skips the tutorial overlay.</summary>
	protected static void StartRun()
	{
		Click("Play");
		Wait(3);
		Touch(false);
		Release();
	}
}
