/*
 * Each LoadOrSet returns the stored value when the key exists. Otherwise it writes the default and
 * returns it, so the first read fixes the value later reads get. Long values go through GetLong
 * and SetLong as invariant-culture text.
 */
using System.Globalization;

/// <summary>
/// Write-through helpers over PreviewLabs.PlayerPrefs, under the same keys; longs are kept as text.
/// </summary>
public static class PlayerPrefsEx
{
	public static float LoadOrSet(string key, float defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key)) return PreviewLabs.PlayerPrefs.GetFloat(key);
		PreviewLabs.PlayerPrefs.SetFloat(key, defaultValue);
		return defaultValue;
	}

	public static bool LoadOrSet(string key, bool defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key)) return PreviewLabs.PlayerPrefs.GetBool(key);
		PreviewLabs.PlayerPrefs.SetBool(key, defaultValue);
		return defaultValue;
	}

	public static int LoadOrSet(string key, int defaultValue)
	{
		if (PreviewLabs.PlayerPrefs.HasKey(key)) return PreviewLabs.PlayerPrefs.GetInt(key);
		PreviewLabs.PlayerPrefs.SetInt(key, defaultValue);
		return defaultValue;
	}

	public static long LoadOrSet(string key, long defaultValue)
	{
		// HasKey only shows that the key exists, not that it holds a number; GetLong turns text
		// that does not parse into 0.
		if (PreviewLabs.PlayerPrefs.HasKey(key)) return GetLong(key);
		SetLong(key, defaultValue);
		return defaultValue;
	}

	public static void SetString(string key, string value)
	{
		PreviewLabs.PlayerPrefs.SetString(key, value);
	}

	public static void SetLong(string key, long value)
	{
		PreviewLabs.PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static long GetLong(string key)
	{
		long value = 0;
		// On a failed parse, TryParse sets value to 0; for example, "abc" or a number past
		// long.MaxValue reads as 0. Invariant culture keeps the format the same on any device
		// locale.
		long.TryParse(PreviewLabs.PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		return value;
	}
}
