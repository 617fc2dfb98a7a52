/*
 * Builds resource paths from plain-text index assets kept under Resources. A root holds a Folders
 * asset listing subfolder names, and each subfolder holds a Files asset listing its file names.
 * GenerateEnumDictionary turns these indexes into a map from enum value to prefab paths.
 * GetSprites lists a folder's sprite names. Instantiate loads a prefab by path and returns a
 * component of the spawned copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager
{
	public static readonly string Files = "Files";

	public static readonly string Folders = "Folders";

	public static readonly string TemplateRoot = "Template Candidates";

	public static readonly string TextureRoot = "Textures";

	public static readonly string TrackSegmentRoot = "Track Segments";

	public static Dictionary<TEnum, List<string>> GenerateEnumDictionary<TEnum>(string root)
	{
		Dictionary<TEnum, List<string>> dictionary = new Dictionary<TEnum, List<string>>();
		TEnum[] values = (TEnum[])Enum.GetValues(typeof(TEnum));
		// Every enum value gets an empty list first, so values with no folder still map to a list
		// rather than being missing.
		foreach (TEnum value in values)
		{
			dictionary[value] = new List<string>();
		}
		string path = root + "/" + ResourceManager.Folders;
		string[] folderNames = Resources.Load<TextAsset>(path).text.ToLineArray();
		foreach (string folderName in folderNames)
		{
			try
			{
				// Enum.Parse throws ArgumentException for a folder name that matches no enum
				// value. The catch logs it and skips that folder.
				TEnum key = (TEnum)Enum.Parse(typeof(TEnum), folderName);
				path = root + "/" + folderName + "/";
				string[] fileNames = Resources.Load<TextAsset>(path + ResourceManager.Files).text.ToLineArray();
				foreach (string fileName in fileNames)
				{
					// Strips the .prefab extension, because Resources.Load takes extension-free
					// paths. Root "Track Segments", folder F and line "Ramp.prefab" give "Track
					// Segments/F/Ramp".
					dictionary[key].Add(path + fileName.Replace(".prefab", string.Empty));
				}
			}
			catch (ArgumentException ex)
			{
				Debug.Log(typeof(TrackSegmentTag) + " does not contain: " + folderName + "\n" + ex.Message);
			}
		}
		return dictionary;
	}

	public static string[] GetSprites(string folder)
	{
		string path = folder + "/";
		string fileList = Resources.Load<TextAsset>(path + ResourceManager.Files).text;
		// .png is removed from the whole text before it is split into lines.
		return fileList.Replace(".png", string.Empty).ToLineArray();
	}

	public static T Instantiate<T>(string path, Transform parent, Vector3 localPosition = default(Vector3)) where T : Component
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		GameObject instance = prefab.InstantiatePrefab(parent, localPosition);
		return instance.GetComponent<T>();
	}

	public static void PlayMovie(string filename)
	{
		// Plays full screen on a black background, stops on any touch and scales to fit while
		// keeping the aspect ratio.
		Handheld.PlayFullScreenMovie(filename, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}
}
