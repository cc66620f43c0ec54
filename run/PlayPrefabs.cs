using UnityEngine;

// The Play scene's prefabs that the object pool holds (cars, effects, coins, fireball).
public static class PlayPrefabs
{
	public static GameObject[] PoolPrefabs()
	{
		return new GameObject[0];
	}
}
