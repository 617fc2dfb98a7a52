using UnityEngine;

/// <summary>
/// Reads and writes PlayerPrefs under the preference's name. A bool is kept as the int 1 or 0; a
/// float never set reads 1, so the volumes start full.
/// </summary>
public static class PlayerPreferenceExtension
{
	public static bool IsSet(this PlayerPreference preference)
	{
		return PlayerPrefs.HasKey(preference.ToString());
	}

	public static bool GetBool(this PlayerPreference preference)
	{
		return PlayerPrefs.GetInt(preference.ToString()) == 1;
	}

	public static void SetBool(this PlayerPreference preference, bool value)
	{
		PlayerPrefs.SetInt(preference.ToString(), value ? 1 : 0);
	}

	public static float GetFloat(this PlayerPreference preference)
	{
		return PlayerPrefs.GetFloat(preference.ToString(), 1.0f);
	}

	public static void SetFloat(this PlayerPreference preference, float value)
	{
		PlayerPrefs.SetFloat(preference.ToString(), value);
	}

	public static string GetString(this PlayerPreference preference)
	{
		return PlayerPrefs.GetString(preference.ToString());
	}

	public static void SetString(this PlayerPreference preference, string value)
	{
		PlayerPrefs.SetString(preference.ToString(), value);
	}
}
