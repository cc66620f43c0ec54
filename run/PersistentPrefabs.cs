using UnityEngine;

public static class PersistentPrefabs
{
	public static void Register()
	{
	}
}
