using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's own logger (not Unity's ScreenCapture): lines of what the player does, kept until
/// activaEnvioLogger sends them. Here sending writes them to logger.txt in persistentDataPath.
/// </summary>
public class ScreenCapture
{
	private static List<string> lines = new List<string>();

	public static void logger_add_line(string line)
	{
		lines.Add(DateTime.Now.ToString("HH:mm:ss") + " " + line);
		Debug.Log("LOGGER: " + line);
	}

	public static void activaEnvioLogger(string reason)
	{
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "logger.txt"), "-- " + reason + "\n" + string.Join("\n", lines) + "\n");
		Debug.Log("LOGGER sent (" + reason + "): " + lines.Count + " lines");
		lines.Clear();
	}
}
