using UnityEngine;

public static class CarRevealScene
{
	public static void Register()
	{
	}
}
