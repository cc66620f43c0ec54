/*
 * Runs the app's start-up as a chain of steps hung on a persistent root object. The first instance
 * to wake finds no root: it loads player data and language, creates the root so it survives scene
 * loads, and starts the chain. Any later instance only hides the loading screen. Each step ends by
 * calling StepCompleted, which picks the next step, and ContinueInitialization starts it. Outside
 * the Loading scene the steps run inline and the menu is never loaded. Inside it they run as
 * coroutines that update the loading label between frames.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class InitializationManager : MonoBehaviour {

    /// <summary>
    /// Declaration order is not run order. The real sequence is DataInit, CreateAudioManager,
    /// DownloadData, CreatePersistentManagers, then LoadMenu, as set in StepCompleted.
    /// </summary>
    public enum InitSteps
    {
        PersistentObjectCreated,
        DataInit,
        DownloadData,
        CreateAudioManager,
        CreatePersistentManagers,
        LoadMenu

    }

	private const string PERSISTENT_NAME = "persistent objects";
	public static InitializationManager ins;
	private InitSteps nextStep;

	public UILabel labelMessage;
	public static string message;

	private GameObject persObject;
	public GameObject prefabObjectPool;
	public GameObject prefabLoadingScreen;
	public GameObject adControllerPrefab;
	public GameObject prefabStoreController;
	public GameObject prefabLeaderboardManager;
	public GameObject prefabLiveTile;

	/// <summary>
	/// True when Awake ran in a scene other than 'Loading'. It switches every step to its
	/// synchronous form and skips loading the menu.
	/// </summary>
	private bool notOnLoading = false;
	/// <summary>
	/// Real time, in seconds, when the loading label last showed a rotating message.
	/// </summary>
	private float lastFunnyMessage;
	private string[] funnyMessages = new string[]
	{
		"Warming up the pixels",
		"Putting new wheels on the cars",
		"Waking up the Guardian Angel",
		"Dragging the Devil's Advocate home",
		"Fixing up the cars you bashed last time",
		"Painting the cars",
		"Getting chickens off the road",
		"Cooling the Ice Cream Truck",
		"Fueling the cars",
		"Looking for misplaced T.N.T.",
		"Filling pot-holes in the road",
		"Charging the fluxacitors-thingie",
		"Loading the surf board in the car",
		"Reading the insurance contract",
		"Looking for the Angel's cloud",
		"Tuning the engines",
		"Testing the car horns",
		"Getting the fireworks ready",
		"Searching the couch for coins",
		"Doing a little double-tap dance",
		"Parking the cars in the garage"
	};
	/// <summary>
	/// Minimum number of seconds between rotating loading messages.
	/// </summary>
	private readonly float FUNNY_MESSAGE_TIMER = 2.0f;

	void Awake () {

		ins = this;
		persObject = GameObject.Find(PERSISTENT_NAME);

		// Only the first manager in the app's lifetime finds no persistent root. That root is
		// never destroyed, so any later scene that has this component skips the whole chain.
		if (persObject == null)
		{
			PlayerData.i.Init();
			if(PlayerData.i.isLanguageSet)
			{
                LocalizationManager.CurrentLanguage = PlayerData.i.preferredLanguage;
			}
			AppSettings.quitting = false;

			if (Application.loadedLevelName != "Loading")
			{
				Debug.Log("We were not called from the Loading scene apparently");
				notOnLoading = true;
			}

			persObject = new GameObject (PERSISTENT_NAME);
			DontDestroyOnLoad (persObject);

			SetInitMessage("Loading...");
			// Invoke finds the method by its string name, so renaming StartInit would silently
			// stop this delayed start.
			if (notOnLoading)
				StartInit();
			else
				Invoke("StartInit", 0.1f);
		}
		else
		{
			LoadingScreen.Hide();
		}
	}

	public void SetInitMessage(string message)
	{
		if (labelMessage == null || labelMessage.text == null)
			return;

		if (AppSettings.TESTING)
			Log.init ("Loading message: " + message);

		if (AppSettings.TESTING)
		{
			labelMessage.text = message;
			Debug.Log( labelMessage.text );
		}
		else if ( Time.realtimeSinceStartup - lastFunnyMessage > FUNNY_MESSAGE_TIMER || lastFunnyMessage > Time.realtimeSinceStartup + 5.0f )
		{
			lastFunnyMessage = Time.realtimeSinceStartup;
			labelMessage.text = ScriptLocalization.Get ("Loading_FunnyMessages_str" + Random.Range(1, 21));
		}
	}

	public void StepCompleted(InitSteps stepCompleted)
	{
		switch(stepCompleted)
		{
			case InitSteps.PersistentObjectCreated:
				nextStep = InitSteps.DataInit;
				break;
			case InitSteps.DataInit:
				nextStep = InitSteps.CreateAudioManager;
				break;
			case InitSteps.CreateAudioManager:
				nextStep = InitSteps.DownloadData;
				break;
			case InitSteps.DownloadData:
				nextStep = InitSteps.CreatePersistentManagers;
				break;
			case InitSteps.CreatePersistentManagers:
				nextStep = InitSteps.LoadMenu;
				break;
		}
		// ContinueInitialization can call back into StepCompleted synchronously, so on the inline
		// path the whole chain runs inside one call stack.
		ContinueInitialization();
	}

	void StartInit()
	{
		StepCompleted(InitSteps.PersistentObjectCreated);
	}




	void ContinueInitialization()
	{
		if (AppSettings.TESTING)
			Debug.Log ("Initialization step: " + nextStep.ToString ());

		// Each branch starts its step and returns. The step reports back through StepCompleted
		// when it finishes instead of falling through to the next one.
		if (nextStep == InitSteps.DataInit)
		{
			SetInitMessage( "Loading Data" );
			// DataInitializer goes on the persistent root, so its coroutine outlives scene
			// changes, and it reports DataInit itself.
			DataInitializer di = persObject.AddComponent<DataInitializer>();
			di.Run();
			return;
		}
		else if (nextStep == InitSteps.CreateAudioManager)
		{
			if (notOnLoading)
				RunAudioInit();
			else
			{
				SetInitMessage( "Loading Music" );
				StartCoroutine(RunAudioInit_Coroutine());
			}
			return;
		}
			
		else if (nextStep == InitSteps.DownloadData)
		{
			// DownloadData does no work and completes immediately.
			StepCompleted(InitSteps.DownloadData);
			return;
		}

		else if (nextStep == InitSteps.CreatePersistentManagers)
		{
			if (notOnLoading)
				LoadManagers();
			else
			{
				SetInitMessage( "Loading managers" );
				StartCoroutine(LoadManagers_Coroutine());
			}
			return;
		}

		else if (nextStep == InitSteps.LoadMenu)
		{
			if (!notOnLoading)
			{
				SetInitMessage( "Loading menu" );
				// An interstitial is shown only when ads are enabled and at least one challenge
				// has been completed. The menu scene then loads asynchronously.
				if (Globals.adsEnabled && ChallengeMaster.CountCompleted() > 0)
				AdController.ShowInterstitial(null, 1f, "GameLaunch");
				Application.LoadLevelAsync("Menu2");
			}
		}

	}

	/// <summary>
	/// Waits one frame before loading, giving the label time to draw 'Loading Music'.
	/// </summary>
	IEnumerator RunAudioInit_Coroutine() {
		yield return null;
		RunAudioInit();
	}
	void RunAudioInit() {
		Debug.Log("Persistent Object: Music");
		// The 'music' prefab is parented under the persistent root so it survives scene loads.
		GameObject goAudioManager = Instantiate(Resources.Load("music")) as GameObject;
		goAudioManager.transform.parent = persObject.transform;

		if (AppSettings.TESTING)
			SetInitMessage("Audio Loaded");

		StepCompleted(InitSteps.CreateAudioManager);
	}

	/// <summary>
	/// Creates the same managers in the same order as LoadManagers, but yields between them so the
	/// loading label can update. A manager added to one list needs adding to the other.
	/// </summary>
	IEnumerator LoadManagers_Coroutine() {
		Debug.Log ("Persistent Object: AdController");
		SetInitMessage("Ad Controller");
		yield return null;

		AdController.version = "1.2.1";

		GameObject goAdController = Instantiate( adControllerPrefab ) as GameObject;
		goAdController.transform.parent = persObject.transform;
		yield return new WaitForSeconds(0.1f);

		// Create Leaderboard Manager
		Debug.Log("Persistent Object: Leaderboard Manager");
		GameObject goLeaderboardManager = Instantiate( prefabLeaderboardManager ) as GameObject;
		goLeaderboardManager.transform.parent = persObject.transform;
		yield return new WaitForSeconds(0.1f);


		persObject.AddComponent<CarUnlockManager>();

		// Create Analytics Manager
		SetInitMessage("Analytics Manager");
		yield return null;
		Debug.Log("Persistent Object: Analytics Manager");
		persObject.AddComponent(typeof(AnalyticsComponent));
		yield return new WaitForSeconds(0.1f);

		// Create Store Controller
		SetInitMessage("Store Controller");
		yield return null;
		Debug.Log("Persistent object: Store Controller");
		GameObject goStoreController = Instantiate(prefabStoreController) as GameObject;
		goStoreController.transform.parent = persObject.transform;
		yield return new WaitForSeconds(0.1f);

		// Create ObjectPool
		Debug.Log("Persistent Object: ObjectPool");
		yield return null;
		SetInitMessage("Object Pool");
		GameObject goObjectPool = Instantiate(prefabObjectPool) as GameObject;
		goObjectPool.transform.parent = persObject.transform;
		persObject.AddComponent<CarObjectPool>();
		yield return new WaitForSeconds(0.1f);

		SetInitMessage("Live Tile");
		yield return null;
		Debug.Log("Persistent object: Live Tile");
		GameObject goLiveTile = Instantiate( prefabLiveTile) as GameObject;
		goLiveTile.transform.parent = persObject.transform;
		yield return new WaitForSeconds(0.1f);


		SetInitMessage("Loading Screen");
		yield return null;
		GameObject loadingScreen = Instantiate (prefabLoadingScreen) as GameObject;
		loadingScreen.transform.parent = persObject.transform;
		// Instantiate runs LoadingScreen's Awake at once, which registers the static instance that
		// Hide relies on.
		LoadingScreen.Hide();

		yield return new WaitForSeconds(0.1f);

		if (AppSettings.TESTING)
			SetInitMessage("Persistent Manager Loaded");

		StepCompleted(InitSteps.CreatePersistentManagers);
	}


	/// <summary>
	/// Synchronous version of the manager creation, used when start-up began outside the Loading
	/// scene.
	/// </summary>
	public void LoadManagers() {
        Debug.Log("Persistent Object: AdController");
        AdController.version = "1.2.1";

		GameObject goAdController = Instantiate( adControllerPrefab ) as GameObject;
		goAdController.transform.parent = persObject.transform;

		// Create Leaderboard Manager
		Debug.Log("Persistent Object: Leaderboard Manager");
		GameObject goLeaderboardManager = Instantiate( prefabLeaderboardManager ) as GameObject;
		goLeaderboardManager.transform.parent = persObject.transform;


		persObject.AddComponent<CarUnlockManager>();

		// Create Analytics Manager
		Debug.Log("Persistent Object: Analytics Manager");
		persObject.AddComponent(typeof(AnalyticsComponent));

		// Create Store Controller
		Debug.Log("Persistent object: Store Controller");
		GameObject goStoreController = Instantiate(prefabStoreController) as GameObject;
		goStoreController.transform.parent = persObject.transform;

		// Create ObjectPool
		Debug.Log("Persistent Object: ObjectPool");
		GameObject goObjectPool = Instantiate(prefabObjectPool) as GameObject;
		goObjectPool.transform.parent = persObject.transform;
		persObject.AddComponent<CarObjectPool>();

		Debug.Log("Persistent object: Live Tile");
		GameObject goLiveTile = Instantiate( prefabLiveTile) as GameObject;
		goLiveTile.transform.parent = persObject.transform;

		GameObject loadingScreen = Instantiate (prefabLoadingScreen) as GameObject;
		loadingScreen.transform.parent = persObject.transform;
		LoadingScreen.Hide();

		if (AppSettings.TESTING)
			SetInitMessage("Persistent Manager Loaded");

		StepCompleted(InitSteps.CreatePersistentManagers);
	}

}
