using UnityEngine;

public static class UnlimitedMenuScene
{
	public static void Register()
	{
	}
}
