using System.IO;
using UnityEngine;

/// <summary>
/// Where local mission files live: persistentDataPath on phones, dataPath on Windows,
/// dataPath/Resources elsewhere. checkpath sets filepath (ending in '/') and makes the folder.
/// </summary>
public class SaveMissions
{
	public static string filepath = string.Empty;

	static SaveMissions()
	{
		checkpath();
	}

	public static void checkpath()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			filepath = Application.persistentDataPath + "/";
		else if (Application.platform == RuntimePlatform.WindowsPlayer)
			filepath = Application.dataPath + "/";
		else
			filepath = Application.dataPath + "/Resources/";
		Directory.CreateDirectory(filepath);
	}
}
