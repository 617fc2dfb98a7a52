// The start of the game without the engine: loads the first scene, runs the frame loop and feeds it the device input
// read from standard input, one command a line:
//   wait N                 advance N seconds at 60 frames a second
//   touch left|right       a finger held on that half of the screen
//   release                the finger lifted
//   click <GameObject>     mouse (and finger) down over that object's collider for a frame, then up
//   show                   the current scene, the player's mode, distance and souls, balances, the buttons on screen and
//                          the visible texts and screen pictures
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		Scenes.Register();
		SceneType.Loading.Load();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string argument = words.Length > 1 ? words[1] : "";
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "wait": Engine.Advance(float.Parse(argument, CultureInfo.InvariantCulture)); break;
				case "touch": Press(new Vector3(Screen.width * (argument == "left" ? 0.25f : 0.75f), Screen.height * 0.5f, 0f)); break;
				case "release": Release(); break;
				case "click": Click(argument); break;
				case "show": Show(); break;
				default: Console.WriteLine("Unknown command: " + words[0]); break;
			}
		}
		// The engine writes the preferences when the application quits.
		PlayerPrefs.Save();
	}

	private static Vector3 finger;

	// On a device the first finger also moves the mouse and holds its button.
	public static void Press(Vector3 position)
	{
		finger = position;
		Input.SetMousePosition(position);
		Input.SetMouseButton(0, true);
		Input.SetTouches(new Touch(0, position, TouchPhase.Began));
		Engine.Step();
	}

	public static void Release()
	{
		Input.SetMouseButton(0, false);
		Input.SetTouches(new Touch(0, finger, TouchPhase.Ended));
		Engine.Step();
	}

	public static void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		Collider collider = target != null ? target.GetComponent<Collider>() : null;
		if (collider == null)
		{
			Console.WriteLine("Nothing to click named " + name);
			return;
		}
		Press(Scenes.CameraOf(target).WorldToScreenPoint(collider.bounds.center));
		Release();
	}

	public static bool OnScreen(Collider collider)
	{
		Vector3 point = Scenes.CameraOf(collider.gameObject).WorldToViewportPoint(collider.bounds.center);
		return point.x >= 0f && point.x <= 1f && point.y >= 0f && point.y <= 1f;
	}

	private static void Show()
	{
		Console.WriteLine("scene: " + (SceneManager.Instance != null ? SceneManager.Instance.CurrentScene.ToString() : Application.loadedLevelName)
			+ ", active: " + string.Join(", ", Object.FindObjectsOfType<SceneController>().Where(c => c.gameObject.activeInHierarchy).Select(c => c.name))
			+ ", time x" + Time.timeScale);
		MasterSceneController master = MasterSceneController.Instance;
		if (master != null && master.gameObject.activeInHierarchy)
			Console.WriteLine("player: " + master.PlayerController.GetCurrentMode() + ", clip " + (master.PlayerController.Animation != null ? master.PlayerController.Animation.CurrentClip : "") + ", distance " + master.Chassis.TravelledDistance
				+ ", souls " + master.PlayerController.SoulsCollected + ", speed " + (int)master.PlayerController.CurrentSpeed
				+ ", height " + (int)master.Chassis.Transform.position.y + ", zone " + master.TrackManager.CurrentZone);
		Console.WriteLine("balance: " + LocalStoreInfo.CurrencyBalance + " souls; " + string.Join(", ",
			LocalStoreInfo.GoodsBalances.Select(pair => pair.Key + " " + pair.Value)));
		Console.WriteLine("social: " + (Social.localUser.authenticated ? "signed in" : "signed out") + "; scores "
			+ string.Join(", ", Social.ReportedScores.Select(pair => pair.Key + " " + string.Join("/", pair.Value)))
			+ "; achievements " + string.Join(", ", Social.ReportedProgress.Keys));
		Console.WriteLine("buttons: " + string.Join(", ", Object.FindObjectsOfType<Collider>()
			.Where(c => c.gameObject.activeInHierarchy && (c.GetComponent<Button>() != null || c.GetComponent<Touchable>() != null) && OnScreen(c)).Select(c => c.name)));
		foreach (TextMesh text in Object.FindObjectsOfType<TextMesh>().Where(t => t.gameObject.activeInHierarchy && t.text != ""))
			Console.WriteLine("text " + text.name + ": " + text.text);
		foreach (GUIText text in Object.FindObjectsOfType<GUIText>().Where(t => t.enabled && t.gameObject.activeInHierarchy && t.text != ""))
			Console.WriteLine("text " + text.name + ": " + text.text);
		foreach (GUITexture texture in Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled))
			Console.WriteLine("picture " + texture.name);
	}
}
