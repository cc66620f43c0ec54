// One builder per scene and per prefab that the game loads by name; each creates only what the game's code looks up.
public static class Scenes
{
	public static void RegisterAll()
	{
		PersistentPrefabs.Register();
		LoadingScene.Register();
		Menu2Scene.Register();
		UnlimitedMenuScene.Register();
		PlayScene.Register();
		RestAreaScene.Register();
		ShowRoomScene.Register();
		CarRevealScene.Register();
	}
}
