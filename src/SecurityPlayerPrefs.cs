/*
 * Passes strings and ints straight through to PlayerPrefs, which has no long type, so a long is
 * stored as its decimal string under the key and GetLong parses it back.
 */
using UnityEngine;

/// <summary>
/// The game's access to PlayerPrefs; a long is kept as its string.
/// </summary>
public static class SecurityPlayerPrefs
{
	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static long GetLong(string key, long defaultValue)
	{
		long value;
		// A missing key gives the empty string, and a key holding text that is no long fails to
		// parse too, so either way the default comes back.
		return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : defaultValue;
	}

	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}
