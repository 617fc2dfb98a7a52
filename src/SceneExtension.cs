/*
 * Maps each SceneType value to a Unity level name and loads levels by that name. The name is the
 * value's Description attribute when it has one, and otherwise the enum name.
 */
using System.ComponentModel;
using System.Reflection;
using UnityEngine;

public static class SceneExtension
{
	public static string GetDescription(this SceneType scene)
	{
		// Reflection finds the enum's field named after the value, and its attributes are then
		// read.
		FieldInfo field = scene.GetType().GetField(scene.ToString());
		DescriptionAttribute[] attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
		if (attributes != null && attributes.Length > 0)
		{
			return attributes[0].Description;
		}
		return scene.ToString();
	}

	public static bool IsLastLoadedLevel(this SceneType scene)
	{
		// Compares against the description, not the enum name, because levels are named by
		// description.
		return Application.loadedLevelName == scene.GetDescription();
	}

	public static void Load(this SceneType scene, bool additive = false)
	{
		string description = scene.GetDescription();
		if (additive)
		{
			Application.LoadLevelAdditive(description);
		}
		else
		{
			Application.LoadLevel(description);
		}
	}

	public static UnityEngine.AsyncOperation LoadAsync(this SceneType scene, bool additive = false, bool allowActivation = true)
	{
		string description = scene.GetDescription();
		UnityEngine.AsyncOperation asyncOperation;
		if (additive)
		{
			asyncOperation = Application.LoadLevelAdditiveAsync(description);
		}
		else
		{
			asyncOperation = Application.LoadLevelAsync(description);
		}
		// With allowActivation false, Unity holds the loaded level back until the caller sets
		// allowSceneActivation to true.
		asyncOperation.allowSceneActivation = allowActivation;
		return asyncOperation;
	}
}
