using UnityEngine;

public static class ShowRoomScene
{
	public static void Register()
	{
	}
}
