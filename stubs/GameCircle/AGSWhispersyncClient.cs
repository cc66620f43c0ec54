// Stand-in for Amazon GameCircle's AGSWhispersyncClient (cloud save): prints the flush it is asked for.
using UnityEngine;

public static class AGSWhispersyncClient
{
	public static void Flush()
	{
		Debug.Log("GameCircle: Whispersync Flush");
	}
}
