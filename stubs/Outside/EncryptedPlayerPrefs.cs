// EncryptedPlayerPrefs stand-in: stores through PlayerPrefs, beside each value a check value made
// from the keys, so a value edited outside is not taken.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	public static bool HasKey (string key)
	{
		return PlayerPrefs.HasKey (key);
	}

	public static void SetFloat (string key, float value)
	{
		string text = value.ToString ("R", CultureInfo.InvariantCulture);
		PlayerPrefs.SetString (key, text);
		PlayerPrefs.SetString (key + "_check", Check (key, text));
	}

	/// <summary>
	/// A value whose check fails reads as float.MaxValue, so an edited trial time gives no time back.
	/// </summary>
	public static float GetFloat (string key, float defaultValue = 0f)
	{
		if (!PlayerPrefs.HasKey (key))
			return defaultValue;
		string text = PlayerPrefs.GetString (key);
		if (PlayerPrefs.GetString (key + "_check") != Check (key, text))
			return float.MaxValue;
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	private static string Check (string key, string text)
	{
		byte[] hash = SHA256.HashData (Encoding.UTF8.GetBytes (string.Join ("|", keys) + "|" + key + "|" + text));
		return Convert.ToHexString (hash);
	}
}
