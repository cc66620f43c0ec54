using UnityEngine;

// The first scene: InitializationManager with its message label and the persistent managers' prefabs.
public static class LoadingScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("Loading", () => {
			InitializationManager init = Build.Add<InitializationManager>("initialization");
			init.labelMessage = Build.Label("message", init.transform);
			PersistentPrefabs.SetOn(init);
		});
	}
}
