using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs values that the player cannot edit by hand: each value is kept with a keyed
/// checksum under key + "_chk". A missing value, or one that does not match its checksum, reads
/// as the default.
/// </summary>
public class EncryptedPlayerPrefs
{
	private static readonly byte[] secret = Encoding.UTF8.GetBytes("zhunter-prefs-7d1c");

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_chk", checksum(key, value));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		int value = PlayerPrefs.GetInt(key, defaultValue);
		if (PlayerPrefs.GetString(key + "_chk", string.Empty) != checksum(key, value))
			return defaultValue;
		return value;
	}

	private static string checksum(string key, int value)
	{
		byte[] hash = HMACSHA256.HashData(secret, Encoding.UTF8.GetBytes(key + "=" + value));
		return Convert.ToHexString(hash);
	}
}
