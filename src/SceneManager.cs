/*
 * Singleton registry from SceneType to the SceneController of each additively loaded scene. The
 * Load coroutine loads a scene additively, finds its "<scene> Root" object and the controller on
 * it or on a child named "Scene Controller". It registers the controller, switches its camera off
 * and deactivates the root a frame later. Activate then switches between registered scenes by
 * deactivating the current controller and activating the new one, without reloading. Unregistered
 * scenes, or calls made with no manager, fall back to a non-additive level load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using UnityEngine;

public class SceneManager : Singleton<SceneManager>
{
	private Dictionary<SceneType, SceneController> controllers;

	[SerializeField]
	private SceneType currentScene;

	public SceneType CurrentScene
	{
		get
		{
			return this.currentScene;
		}
		private set
		{
			this.currentScene = value;
		}
	}

	public static void Activate(SceneType scene)
	{
		// Unity's bool conversion of an Object is false when it is null or destroyed.
		if (Singleton<SceneManager>.Instance)
		{
			Singleton<SceneManager>.Instance._Activate(scene);
		}
		else
		{
			scene.Load(false);
		}
	}

	/// <summary>
	/// Deactivates the current scene first, so two controllers are never active at once; a scene
	/// loaded from scratch has no controller to deactivate.
	/// </summary>
	private void _Activate(SceneType scene)
	{
		if (this.controllers.ContainsKey(this.CurrentScene))
		{
			this.controllers[this.CurrentScene].Deactivate();
		}
		// CurrentScene changes even when the scene has to be loaded rather than activated.
		this.CurrentScene = scene;
		if (this.controllers.ContainsKey(scene))
		{
			this.controllers[scene].Activate();
		}
		else
		{
			// An unregistered scene is loaded non-additively, which replaces the loaded levels.
			scene.Load(false);
		}
	}

	public static void AddSceneController(SceneType scene, SceneController controller)
	{
		// Dictionary.Add throws ArgumentException if the scene is already registered.
		Singleton<SceneManager>.Instance.controllers.Add(scene, controller);
	}

	protected override void Awake()
	{
		base.Awake();
		this.controllers = new Dictionary<SceneType, SceneController>();
	}

	public bool ContainsSceneController(SceneType type)
	{
		return this.controllers.ContainsKey(type);
	}

	public static void DeactivateCamera(SceneType scene)
	{
		// The indexer throws KeyNotFoundException for a scene that was never registered.
		Singleton<SceneManager>.Instance.controllers[scene].DeactivateCamera();
	}

	public static Scene GetValueFromDescription<Scene>(string description)
	{
		Type type = typeof(Scene);
		if (!type.IsEnum)
		{
			throw new InvalidOperationException();
		}
		foreach (FieldInfo fieldInfo in type.GetFields())
		{
			// A field with a Description matches only by that description, and a field without one
			// matches by its name. A field Menu described as "Main" matches "Main" but not "Menu".
			DescriptionAttribute descriptionAttribute = Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute)) as DescriptionAttribute;
			if (descriptionAttribute != null)
			{
				if (descriptionAttribute.Description == description)
				{
					return (Scene)fieldInfo.GetValue(null);
				}
			}
			else if (fieldInfo.Name == description)
			{
				return (Scene)fieldInfo.GetValue(null);
			}
		}
		// No match throws, so a caller must pass a known description or name.
		throw new ArgumentException("Not found.", "description");
	}

	public static IEnumerator Load(SceneType scene)
	{
		UnityEngine.AsyncOperation operation = scene.LoadAsync(true, true);
		// Polls once per frame until the additive load finishes.
		while (!operation.isDone)
		{
			yield return null;
		}
		// GameObject.Find returns only active objects, so the root must be active when the load
		// completes.
		GameObject root = GameObject.Find(scene + " Root");
		if (root == null)
		{
			Debug.LogError(scene + " scene is missing root. Add a GameObject called " + scene + " Root.");
		}
		else
		{
			SceneController controller = root.GetComponent<SceneController>();
			if (controller == null)
			{
				// Falls back to a child named "Scene Controller" when the root itself has no
				// controller.
				root = root.FindChildByName("Scene Controller");
				if (root != null)
				{
					controller = root.GetComponent<SceneController>();
				}
			}
			if (controller == null)
			{
				Debug.LogError(scene + "'s scene root is missing a SceneController component");
			}
			else
			{
				SceneManager.AddSceneController(scene, controller);
				SceneManager.DeactivateCamera(scene);
				// The root is deactivated one frame after registration and the camera switch-off.
				yield return null;
				controller.transform.root.gameObject.SetActive(false);
			}
		}
	}

	public static IEnumerator Load(int index)
	{
		// This overload loads by build index and registers no controller.
		UnityEngine.AsyncOperation operation = Application.LoadLevelAdditiveAsync(index);
		operation.allowSceneActivation = true;
		while (!operation.isDone)
		{
			yield return null;
		}
	}

	private void ResetScenes()
	{
		// Resets every registered controller, in the dictionary's enumeration order.
		foreach (SceneController controller in this.controllers.Values)
		{
			controller.ManualReset();
		}
	}
}
