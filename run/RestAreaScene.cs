using UnityEngine;

public static class RestAreaScene
{
	public static void Register()
	{
	}
}
