using UnityEngine;

/// <summary>
/// Saved game data over PlayerPrefs. The save flag says whether to write PlayerPrefs to disk at
/// once; callers that save several values pass false and save once at the end.
/// </summary>
public class SaveLoadData
{
	public static void saveInt(string key, int value, bool save = true)
	{
		PlayerPrefs.SetInt(key, value);
		if (save)
			PlayerPrefs.Save();
	}

	public static int loadInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void saveFloat(string key, float value, bool save = true)
	{
		PlayerPrefs.SetFloat(key, value);
		if (save)
			PlayerPrefs.Save();
	}

	public static float loadFloat(string key, float defaultValue = 0f)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
}
