using UnityEngine;

public class Initializer : MonoBehaviour {
	/// <summary>
	/// Static, so the setup runs only once per process even when scenes reload.
	/// </summary>
	static bool initialized = false;
	void Awake () {
		if(!initialized){
			Screen.fullScreen = true;
			
			// The order matters: Powers.Init reads items from ItemMaster, which is initialized
			// above it.
			PlayerData.i.Init();
			ChallengeMaster.Init();
			GameSetup.Init();
			ItemMaster.Init ();
			StoreItemMaster.Init ();
			CarDataMaster.Init();
			PowerData.Init();
			Powers.Init ();
			Globals.Init();
		
			initialized = true;
		}
	}
	
	void OnApplicationQuit(){
		PlayerData.i.OnQuit();
	}
}
