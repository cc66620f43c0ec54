// The "RestArea" scene (the store), loaded additively over the menu, the Play scene or the showroom: the store
// controller with one tab and one tile list per store list, its Back and watch-video buttons and its two dialogs.
// No DialogManager: the scene under the store has the one.
using UnityEngine;

public static class RestAreaScene
{
	static readonly int[] listIds = { 0, 1, 2, 3, 99 };

	public static void Register()
	{
		EngineHost.RegisterScene("RestArea", Scene);
	}

	static void Scene()
	{
		GameObject atlas = EngineHost.MakePrefab(() => Build.Add<UIAtlas>("store atlas").gameObject);
		GameObject tile = EngineHost.MakePrefab(() => Tile(atlas.GetComponent<UIAtlas>()));

		StoreController store = Build.Add<StoreController>("RestArea");
		Transform root = store.transform;
		// The scene's own camera: the scene under the store is hidden, and the game asks Camera.main for world points.
		Build.Add<Camera>("Main Camera", root).tag = "MainCamera";
		// An added scene's InitializationManager finds the persistent objects and hides the loading screen.
		Build.Add<InitializationManager>("initialization", root);

		store.tabs = new StoreListTab[listIds.Length];
		for (int n = 0; n < listIds.Length; n++)
		{
			StoreListBuilder list = Build.Add<StoreListBuilder>("list " + listIds[n], root);
			list.gameObject.AddComponent<UIScrollView>();
			list.storeListId = listIds[n];
			list.listItem = tile;
			list.labelNothingToShow = Build.Label("nothing to show", list.transform);

			StoreListTab tab = Build.Add<StoreListTab>("tab " + listIds[n], root);
			tab.background = Build.Add<UISprite>("background", tab.transform);
			tab.label = Build.Label("label", tab.transform);
			tab.list = list;
			// The test list's tab is left off in a release build (its list removes itself).
			if (listIds[n] == 99)
				tab.gameObject.AddComponent<HideAtRelease>();
			store.tabs[n] = tab;
		}

		Build.Button("button back", root, store.gameObject, "OnButtonBack");
		Build.Button("button watch video", root, store.gameObject, "WatchVideo_Ask");
		Build.Dialog<DialogHelper>("rest area", root);
		Build.Dialog<DialogHelper>("give-coins", root);
	}

	static GameObject Tile(UIAtlas atlas)
	{
		StoreListlItem item = Build.Add<StoreListlItem>("store item");
		item.gameObject.AddComponent<UIDragScrollView>();
		Transform t = item.transform;
		item.labelOwned = Build.Label("owned", t);
		item.labelPrice = Build.Label("price", t);
		item.labelDescription = Build.Label("description", t);
		item.labelName = Build.Label("name", t);
		item.specialOffer = Build.Label("special offer", t);
		item.image = Build.Add<UISprite>("image", t);
		item.image.atlas = atlas;
		item.coins = Build.Add<UISprite>("coins", t);
		item.progressBar = Build.Add<UISlider>("progress", t);
		item.goSoldStamp = Build.Go("sold", t);
		// Off until a draw shows them (the unlock-challenge tile's draw leaves them as the prefab has them).
		item.labelOwned.gameObject.SetActive(false);
		item.progressBar.gameObject.SetActive(false);
		item.goSoldStamp.SetActive(false);
		return item.gameObject;
	}
}
