/*
 * Each method prefixes its message with a bracketed channel tag, so ads("x") logs "[ads] x".
 */
using UnityEngine;

/// <summary>
/// Debug.Log by channel.
/// </summary>
public static class Log
{
	public static void ads(string message)
	{
		Debug.Log("[ads] " + message);
	}

	public static void iap(string message)
	{
		Debug.Log("[iap] " + message);
	}

	public static void init(string message)
	{
		Debug.Log("[init] " + message);
	}
}
