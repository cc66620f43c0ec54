/*
 * Runs one-time global setup on the first Awake. A static flag stops reloading the scene from
 * repeating it. Player data is saved on quit.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {
	static bool initialized = false;
	void Awake () {
		if(!initialized){
			Screen.fullScreen = true;
			
			PlayerData.i.Init();
			ChallengeMaster.Init();
			GameSetup.Init();
			ItemMaster.Init (false);
			StoreItemMaster.Init (false);
			CarDefinitionMaster.Init(false);
			PowerDataMaster.Init(false);
			Powers.Init ();
			Globals.Init(false);
		
			initialized = true;
		}
	}
	
	void OnApplicationQuit(){
		PlayerData.i.Save();
	}
}
