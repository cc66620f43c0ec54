using UnityEngine;

public static class PlayScene
{
	public static void Register()
	{
	}
}
