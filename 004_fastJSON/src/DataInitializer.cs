/*
 * Runs the one-time data load for the start-up chain. After the first success, the static flag
 * makes later Run calls report DataInit as done at once. Otherwise, when Amazon cloud save is
 * configured, it waits frame by frame for the Amazon game service to be ready. It then initializes
 * each data master with useRest false and reports the step as complete. Player data is saved when
 * the app quits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataInitializer : MonoBehaviour
{
	static bool initialized = false;

	public void Run()
	{
		if (!initialized)
		{
			if (AppSettings.TESTING)
				Debug.Log("Data initialization");

			Screen.fullScreen = true;

			if (AppSettings.CloudSave == CloudSaveService.Amazon)
				StartCoroutine(WaitForAmazon());
			else
				RunMasters();
		}
		else
		{
			InitializationManager.ins.StepCompleted(InitializationManager.InitSteps.DataInit);
		}
	}

	IEnumerator WaitForAmazon()
	{
		BadTrafficGameCircleManager.Init();
		while (!AGSClient.IsServiceReady())
			yield return null;

		Debug.Log ("Whispersync is ready, let's load the rest data");
		RunMasters();
	}

	void RunMasters()
	{
		bool useRest = false;

		Globals.Init( useRest );
		ChallengeMaster.Init();
		GameSetup.Init();
		ItemMaster.Init( useRest );
		CarDefinitionMaster.Init( useRest );
		StoreItemMaster.Init( useRest );
		IAPItemMaster.Init( useRest );
		PowerDataMaster.Init( useRest );
		StoreListMaster.Init( useRest );
		// The flag is set only after every master's Init has returned, so an exception there
		// leaves later runs to try again.
		initialized = true;
		InitializationManager.ins.StepCompleted(InitializationManager.InitSteps.DataInit);
	}

	void OnApplicationQuit()
	{
		PlayerData.i.Save();
	}

}
