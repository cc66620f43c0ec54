using UnityEngine;

public static class Menu2Scene
{
	public static void Register()
	{
	}
}
