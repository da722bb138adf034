using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the player's language, from Resources/lang_&lt;language&gt;.txt
/// ("key=text" a line). A key with no text reads as itself.
/// </summary>
public class LoadLanguage
{
	public static string language = "en";

	private static Dictionary<string, string> texts;
	private static string loadedLanguage;

	public static string gettext(string key)
	{
		if (texts == null || loadedLanguage != language)
			load();
		string text;
		if (key != null && texts.TryGetValue(key, out text))
			return text;
		return key;
	}

	private static void load()
	{
		texts = new Dictionary<string, string>();
		loadedLanguage = language;
		TextAsset asset = Resources.Load("lang_" + language, typeof(TextAsset)) as TextAsset;
		if (!asset)
			return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int equals = line.IndexOf('=');
			if (equals > 0)
				texts[line.Substring(0, equals)] = line.Substring(equals + 1);
		}
	}
}
