// The prefabs of the persistent objects: "music" (loaded from Resources) and the managers that the Loading scene's
// InitializationManager instantiates from its inspector fields; blank clips stand for the sounds.
using System.Reflection;
using UnityEngine;

public static class PersistentPrefabs
{
	public static void Register()
	{
		// Only the music prefab is registered by name; the manager prefabs are handed straight to
		// InitializationManager's fields in SetOn.
		EngineHost.RegisterPrefab("music", Music);
	}

	static GameObject Music()
	{
		SolvaRaAudioManager audio = Build.Add<SolvaRaAudioManager>("music");
		// Reflection fills every public AudioClip field with a clip named after the field, so new
		// clip fields need no change here. Arrays and AudioSource fields fail the exact type test
		// and are set below.
		foreach (FieldInfo f in typeof(SolvaRaAudioManager).GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(audio, Clip(f.Name));
		audio.crashSounds = new AudioClip[] { Clip("crash 1"), Clip("crash 2") };
		// Each music track is its own AudioSource on the music object.
		audio.backgroundMusic = Music(audio, "background music");
		audio.gameOverMusic = Music(audio, "game over music");
		audio.cityAmbiance = Music(audio, "city ambiance");
		audio.showRoomMusic = Music(audio, "showroom music");
		return audio.gameObject;
	}

	static AudioSource Music(SolvaRaAudioManager audio, string name)
	{
		AudioSource source = audio.gameObject.AddComponent<AudioSource>();
		source.clip = Clip(name);
		source.loop = true;
		// Tracks loop and start silent, waiting to be played.
		source.playOnAwake = false;
		return source;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	// The six manager prefabs of InitializationManager.
	public static void SetOn(InitializationManager init)
	{
		// Each prefab comes from a factory passed to EngineHost.MakePrefab; the ad controller
		// prefab holds four components on one object.
		init.adControllerPrefab = EngineHost.MakePrefab(() => {
			GameObject go = Build.Go("ad controller");
			go.AddComponent<AdController>();
			go.AddComponent<ChartboostController>();
			go.AddComponent<RevMobController>();
			go.AddComponent<AdColonyControllerPlugin>();
			return go;
		});
		init.prefabLeaderboardManager = EngineHost.MakePrefab(() => Build.Go("leaderboard manager").AddComponent<LeaderboardManager>().gameObject);
		init.prefabStoreController = EngineHost.MakePrefab(() => Build.Go("store controller").AddComponent<GameStore_Controller>().gameObject);
		init.prefabObjectPool = EngineHost.MakePrefab(() => {
			ObjectPool pool = Build.Add<ObjectPool>("object pool");
			pool.objectPrefabs = PlayPrefabs.PoolPrefabs();
			return pool.gameObject;
		});
		init.prefabLiveTile = EngineHost.MakePrefab(() => {
			LiveTileController tile = Build.Add<LiveTileController>("live tile");
			// The live tile carries two child cameras, wide and medium.
			tile.wideCamera = Build.Add<Camera>("wide camera", tile.transform);
			tile.mediumCamera = Build.Add<Camera>("medium camera", tile.transform);
			return tile.gameObject;
		});
		init.prefabLoadingScreen = EngineHost.MakePrefab(() => Build.Add<LoadingScreen>("loading screen").gameObject);
	}
}
