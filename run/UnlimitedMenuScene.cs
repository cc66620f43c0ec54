// The endless-mode menu: one icon per map, the preview, Play and Back.
using System;
using UnityEngine;

public static class UnlimitedMenuScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("UnlimitedMenu", BuildScene);
	}

	static void BuildScene()
	{
		// Menu2Scene's shared scene setup runs first, and the unlimited menu is then added on top
		// of it.
		Menu2Scene.SceneBasics();

		UnlimitedMenuManager menu = Build.Add<UnlimitedMenuManager>("unlimited menu");
		Transform root = menu.transform;
		menu.preview = Build.Add<UISprite>("preview", root);
		// Play and Back both send to the menu manager's own object; only the Play button is kept
		// in a field.
		menu.buttonPlay = Build.Button("button play", root, menu.gameObject, "OnButtonPlay");
		Build.Button("button back", root, menu.gameObject, "OnButtonBack");

		// One icon is built for each value of LevelData.Level, so a new enum value adds an icon. A
		// value named X gets the object name "map X" and the sprite "map X".
		foreach (LevelData.Level level in Enum.GetValues(typeof(LevelData.Level)))
		{
			UnlimitedIconDef icon = Build.Add<UnlimitedIconDef>("map " + level, root);
			icon.level = level;
			// The collider is added with its default size, and the icon's sprites are children of
			// it.
			icon.gameObject.AddComponent<BoxCollider>();
			icon.icon = Build.Add<UISprite>("image", icon.transform);
			icon.icon.spriteName = "map " + level;
			icon.spriteLock = Build.Add<UISprite>("lock", icon.transform);
			icon.spriteNew = Build.Add<UISprite>("new", icon.transform);
			icon.spriteBorder = Build.Add<UISprite>("border", icon.transform);
			icon.spriteGlow = Build.Add<UISprite>("glow", icon.transform);
		}
	}
}
