// The new-car reveal, loaded additively after a game: a NewCarAnimation on the scene root (CarUnlockManager destroys that
// object when the player closes it) with its cloth, flashes, spotlights, car sprites, labels and the OK and Park buttons.
using UnityEngine;

public static class CarRevealScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("CarReveal", Scene);
	}

	static void Scene()
	{
		NewCarAnimation a = Build.Add<NewCarAnimation>("CarReveal");
		Transform t = a.transform;
		a.spotsSegmentLength = 2f;
		a.bigFlashFadeDelay = 1f;
		a.cloth = Build.Add<UISprite>("cloth", t).gameObject;
		a.bigFlash = Build.Add<UISprite>("big flash", t);
		a.smallFlashWhiteOut = Build.Add<UISprite>("white out", t);
		a.labelCarName = Build.Label("car name", t);
		a.labelCarName.gameObject.SetActive(false);
		a.labelReason = Build.Label("reason", t);
		a.spots = Build.Go("spots", t).AddComponent<SpotTexture>();
		a.spots.gameObject.AddComponent<Renderer>();
		a.spots.spotStartingPositions = new Vector2[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		a.spots.spotSpeed = 1f;
		a.spots.range = 1f;
		a.flashes = new UISprite[3];
		for(int i = 0; i < a.flashes.Length; i++)
		{
			a.flashes[i] = Build.Add<UISprite>("flash " + i, t);
			a.flashes[i].gameObject.AddComponent<TweenScale>();
			a.flashes[i].gameObject.AddComponent<TweenAlpha>();
			a.flashes[i].gameObject.SetActive(false);
		}
		a.vehicle = Build.Add<UISprite>("vehicle", t);
		a.shadow = Build.Add<UISprite>("shadow", t);
		a.goDais = Build.Add<UISprite>("dais", t);
		Build.Button("button ok", t, a.gameObject, "OnButtonOk");
		Build.Button("button park", t, a.gameObject, "OnButtonPark");
	}
}
