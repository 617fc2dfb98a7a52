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

	public ResourceManager()
	{
	}

	/// <summary>
	/// Builds a path list per enum value from generated text manifests under Resources; every enum
	/// value gets a key, even with no folder listed.
	/// </summary>
	public static Dictionary<TEnum, List<string>> GenerateEnumDictionary<TEnum>(string root)
	{
		Dictionary<TEnum, List<string>> dictionary = new Dictionary<TEnum, List<string>>();
		TEnum[] values = (TEnum[])Enum.GetValues(typeof(TEnum));
		for (int i = 0; i < values.Length; i++)
		{
			TEnum key = values[i];
			dictionary[key] = new List<string>();
		}
		string text = root + "/" + ResourceManager.Folders;
		// The Folders manifest lists one subfolder name per line, and each name must parse as a
		// TEnum value.
		string text2 = Resources.Load<TextAsset>(text).text;
		string[] array = text2.ToLineArray();
		int j = 0;
		int num = array.Length;
		while (j < num)
		{
			string text3 = array[j];
			try
			{
				// Enum.Parse throws ArgumentException for a name not in TEnum; the catch below
				// logs it and skips that folder instead of aborting the whole load.
				TEnum key2 = (TEnum)((object)Enum.Parse(typeof(TEnum), text3));
				text = root + "/" + text3 + "/";
				string text4 = Resources.Load<TextAsset>(text + ResourceManager.Files).text;
				string[] array2 = text4.ToLineArray();
				int k = 0;
				int num2 = array2.Length;
				while (k < num2)
				{
					string str = array2[k];
					// Paths stay relative to Resources with the extension removed, because
					// Resources.Load takes paths without extensions.
					dictionary[key2].Add(text + str.Replace(".prefab", string.Empty));
					k++;
				}
			}
			catch (ArgumentException ex)
			{
				// The message always names TrackSegmentTag, whatever TEnum is.
				Debug.Log(string.Concat(new object[]
				{
					typeof(TrackSegmentTag),
					" does not contain: ",
					text3,
					"\n",
					ex.Message
				}));
			}
			j++;
		}
		return dictionary;
	}

	/// <summary>
	/// Returns the sprite names from the folder's Files manifest with ".png" removed, ready to pass
	/// to Resources.Load.
	/// </summary>
	public static string[] GetSprites(string folder)
	{
		string path = folder + "/";
		string text = Resources.Load<TextAsset>(path + ResourceManager.Files).text;
		return text.Replace(".png", string.Empty).ToLineArray();
	}

	/// <summary>
	/// Returns null when the prefab has no component of type T.
	/// </summary>
	public static T Instantiate<T>(string path, Transform parent, Vector3 localPosition = default(Vector3)) where T : Component
	{
		GameObject gameObject = Resources.Load<GameObject>(path);
		GameObject gameObject2 = gameObject.InstantiatePrefab(parent, localPosition);
		return gameObject2.GetComponent<T>();
	}

	public static void PlayMovie(string filename)
	{
		// The player can cancel the movie with any input; the video keeps its aspect ratio, with
		// black bars filling the rest.
		Handheld.PlayFullScreenMovie(filename, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
	}
}
