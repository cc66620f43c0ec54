using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;

public class SceneGameManager : MonoBehaviour, ISceneRoot
{
    // in game state enum
    public const int STATE_NORMAL_PLAY = 0;
    public const int STATE_AFTER_CRASH = 1;  // after gameover or success end sequence
    public const int STATE_SHOW_COMPLETED_MISSIONS = 2;  // show a screen of all missions that have failed or been completed
    public const int STATE_CRASH_SCORING = 3; // After a request to show all missions, positive and negative items
    public const int STATE_GAMEOVER_UI = 4; // After a request to show all missions, positive and negative items
    public const int STATE_HELP_UI = 5; // in help UI
    public const int STATE_CRASH_HELP_UI = 6; // In help dialog knows what to do after
	public const int STATE_INSURANCE = 7;
    public const int STATE_PREGAME = 8;
    public const int STATE_LOADING_SCENE = 9;

    //these arrays are used to track achievements in analytics.
    //The list are equal between Android and iOS
    static string[] vehicleTags = new string[] { "Tram", "Car"};
    static int[] cashMilestones = new int[] { 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
    static int[] lostMilestones = new int[] { 1, 3, 5, 10, 20, 50, 100, 200, 500, 1000, 5000, 10000 };
    static int[] challengePlayedGroups = new int[] { 0, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000 };
    static int[] challengeCompletedGroups = new int[] { 0, 1, 2, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 70, 100, 120, 150, 175, 200 };
    //----------------------

    const float SLOW_PHYSICS_TRIGGER = 30f;
    const float FAST_PHYSICS_TRIGGER = 40f;
    const float FAST_LESS_ACCURATE_PHYSICS = 0.04f; // min value for missions; was 0.02 at start
    const float SLOW_MORE_ACCURATE_PHYSICS = 0.02f; // normal value; was 0.01f;
    const float GAMEOVER_TIME_TO_STOP = 1f;
    const float OFFSCREEN_DELETE_THRESHOLD = 0.35f;

    public static SceneGameManager i;

    public static List<Car> activeCars = new List<Car>();

    public GameObject sceneRootGO;
	public SpriteManager[] carSpriteManagers;
    protected GameObject RoadSensorContainer;

    public GameObject panelBigUFO;

    public int state;

    protected int currentLevel;
    private int score;
    private int scoreDisplayed;
	private int timerDisplayed; // just whole seconds

    public System.Action onObjectiveDismiss;
    public SpriteText helpInstructions;

    public ChallengeType gameMode { get; set; }
    private int anyCarCrashCount; // for survival mode purposes
    private int specialCarCrashCount;
    private int specialCarSaveCount;
    private float gameTimer; // for survival mode
    private float endGameTime;

    private Challenge challenge;
    private ChallengeData cData;

    private ComboEffect chainReaction;
    private ComboEffect savingStreak;

    private bool newBestScore;

    private Item insurance;
    private int levelGoal;
    private bool isReplay;
    private float gameLength;
    private bool isFirstChallenge;

    private TriggeredCarManager triggeredCarManager;
    private ChallengeCarFilter challengeCars;

    public GameObject roadLineDebugPrefab;

    // performance tracking
    private int frameCount = 0;
    private float totalDeltaTime = 0;

    // timers
    private float injectionTimer;
    private float numberOfCarsIncreaseTimer;
    private float afterCrashTimer;

    // These values are used to follow that the amount of cars doesn't go much overboard
    protected int carsOnTheRoad;
    protected int currentTargetNumberOfCarsOnTheRoad;
    protected int dataMaximumTargetNumberOfCarsOnTheRoad;

    // These values are followed to judge when, if, and how many cars to inject onto the roads
    private int afterCrashInjectedCars;

    //ASSASSIN: counting opposing cars appearance
    private float opposingCarsCounter;
    private float opposingCarsDecreaseTimer;
    private float dataOpposingCarPerTarget = 2;
    private float dataOpposingCarsDecreaseDelay = 10;
    private float opposingCarsDecreaseValue = 0.5f;
    private float dataOpposingCarsPerTargetMin = 0.5f;

    private float dataInjectionTimer;
    private float dataMultiInjectionChance;
    private float dataCarOnRoadIncreaseTimerNormal;


    // related to the game ending handling
    private float gameOverStopTimer;
    private Bounds boundsCleanupZone;

    private bool won;
    private bool gameOver;
    private bool savedAndLogged;
    private bool completedForFirstTime;  // is true only if challenge has been completed for the first time
    private int cashCollected;  // coins collected during this game
    private int cashEarnedBeforeMission;
    private int cashEarnedCurrent;
    private int attempts; // for crash-course/goals challenges


    // related to time
    public static bool simulationPaused;
    private float pauseInjectionTimer;
	public float timerMultiplier = 1;


    public SceneGameManager()
    {
    }


    //====================================
    //------------MONO BEHAVIOUR----------
    //====================================
    #region Mono Behaviour

    private void Awake()
    {
        i = this;
        activeCars.Clear();
    }

    // Use this for initialization
    private void Start()
    {
        PlayerData.i.onNewGame();

        //Used to disable UFO selection screen when coming from tuto challenge
        Globals.ufoSelectionActive = false;

        //Unblock input
        SceneTransitions.UnblockInput();

        SolvaRaAudioManager.StopAll();

        //Reset game mode speed to standard
        Globals.boostActivated = false;
        Globals.powerSpeedThrottle = 1f;


        if (Application.isEditor && !GameSetup.fromMenu)
        {
            if(FindObjectOfType(typeof(EditorChallengeData)) != null)
            {
                EditorChallengeData editorData = FindObjectOfType(typeof(EditorChallengeData)) as EditorChallengeData;
                GameSetup.SetMission(editorData.GetChallenge());
            }
        }


        // set variables based on the mission
        challenge = GameSetup.chal;
        cData = challenge.data;
        gameMode = challenge.type;

        Random.seed = cData.seed == -1 ? (int) System.DateTime.Now.Ticks : cData.seed;

        insurance = ItemMaster.GetItemById("insurance-certificate");
        isFirstChallenge = (cData.world == 0 && cData.order == 0);
        if (isFirstChallenge)
        {
            Debug.Log("First challenge");
        }
        isReplay = ChallengeMaster.IsNextChallengeUnlocked(challenge);

        SceneResources.LoadChallengeResources(GameSetup.chal);


        // create the different sensors
        GetComponent<RoadSensorCreator>().CreateRoadSensors();

        // setup debug road sensor
        if (RoadSystem.current.drawDebugRoads)
        {
            DrawDebugRoads(RoadSystem.current);
        }

        Globals.powerSpeedThrottle = 1f;
        score = 0;
        newBestScore = false;
        scoreDisplayed = -1;
        timerDisplayed = -1;
        gameLength = 0f;
        anyCarCrashCount = 0;
        specialCarCrashCount = 0;

        Bulldozer.StaticInit();
        Tram.StaticInit();
        // block the amount of loops of the events
        EventManager.ins.Init(cData.events);

        // trigger managment for treeshed and Big UFO
        triggeredCarManager = new TriggeredCarManager();

        switch (gameMode)
        {
            case ChallengeType.Crash:
            case ChallengeType.Destroy:
                gameTimer = 0f;
                endGameTime = cData.timer;
                break;
            case ChallengeType.Survival:
                gameTimer = 0f;
                break;
        }

        currentLevel = GameSetup.currentLevelInt;
        levelGoal = challenge.data.goals[2];

        // This is the '100%' number of cars on the road at all times
        currentTargetNumberOfCarsOnTheRoad = cData.carsOnRoadInitial;

        // this comes from the level
        dataMaximumTargetNumberOfCarsOnTheRoad = cData.carsOnRoadMax;

        injectionTimer = 0;

        // This timer is used to increase the number of cars after a certain amount of seconds
        numberOfCarsIncreaseTimer = cData.carsOnRoadIncreaseTimerNormal;

        // Initial time delay between setting cars to move
        dataInjectionTimer = cData.injectionTimer;
        dataMultiInjectionChance = cData.multiCarInjectionChance;
        dataCarOnRoadIncreaseTimerNormal = cData.carsOnRoadIncreaseTimerNormal;

        //ASSASSIN: get values from challenge
        dataOpposingCarPerTarget = cData.assassinRatioStart;
        dataOpposingCarsDecreaseDelay = cData.assassinRatioDecreaseTime;
        opposingCarsDecreaseValue = cData.assassinRatioDecreaseBy;
        dataOpposingCarsPerTargetMin = cData.assassinRatioMin;

        // initialize that UI items for the level
        InitializeUI();

        ResumeSimulation();

        // Start with state pre game
        state = SceneGameManager.STATE_PREGAME;

        if (gameMode == ChallengeType.Save)
        {
            PlayerData.i.incStat(StatType.SAVE_GAMES_PLAYED,1);
        }
        else
        {
            PlayerData.i.incStat(StatType.CRASH_GAMES_PLAYED, 1);
        }

        //cleanup zone is without straight
        float size = 7.68f;
        boundsCleanupZone = new Bounds(new Vector3(0, 0, 0 ), new Vector3(size * AspectRatios.GetCalculatedRatio(), size, 450 ));

        panelBigUFO = GameObject.Find("Big UFO Panel");
        panelBigUFO.SetActive(false);

        chainReaction = ComboEffect.GetByName("chain reaction");
        savingStreak = ComboEffect.GetByName("saving streak");
        chainReaction.onComboCompleted = OnChainReactionDone;
        savingStreak.onComboCompleted = OnSavingStreakDone;

        StarBar.Initialize(challenge);

        //ASSASSIN opposition car counter decrease
        opposingCarsDecreaseTimer = dataOpposingCarsDecreaseDelay;

        challengeCars = new ChallengeCarFilter(cData.useSpecificCars,
            (gameMode == ChallengeType.Assassin || gameMode == ChallengeType.Destroy) ? CarDefinitionMaster.GetCarDefById(cData.assassinCar) : null);

        // Output test values
        if ( AppSettings.TESTING )
        {
            Debug.Log ( string.Format( "Starting challenge {0}-{1} --- injection: {2} - initalCarsMax: {3} - carMaxIncrease: {4} - multi: {5} - bonusAt: {6} - bonusInc: {7} - specialCar: {8} - speedFactor: {9}",
                challenge.data.world,challenge.data.order,
                challenge.data.injectionTimer,
                challenge.data.carsOnRoadInitial,
                challenge.data.carsOnRoadIncreaseTimerNormal,
                challenge.data.multiCarInjectionChance,
                challenge.data.bonusTarget,
                challenge.data.bonusIncrement,
                0,
                challenge.data.speedFactor)
            );
        }

		Time.fixedDeltaTime = SLOW_MORE_ACCURATE_PHYSICS;

        // Delayed start
        StartCoroutine(DelayedStart());

    }

    private IEnumerator DelayedStart()
    {
        // Wait a bit before injecting first init car
        yield return new WaitForSeconds(.1f);

        // Trigger message to ad manager
        MessageCentral.Publish(GameMessages.ChallengeStarted);

        CarProp.InitAllProps(); // register prop objects to fixed managers

        // Start sounds
        SolvaRaAudioManager.PlayStartEffect();
        SolvaRaAudioManager.PlayBackgroundMusic();

        // Check for unlock at level start
        ItemMaster.CheckUnlockAtLevelStart(challenge);

        // Display tutorials
        var availableTutorials = TutorialManager.GetAvailableTutorialsOnStart(challenge);
        i.PauseSimulation();
        foreach (Item tuto in availableTutorials)
        {
            Debug.Log("??? Tutorial " + tuto.data.itemId);
            yield return StartCoroutine(TutorialManager.ShowTutorial(tuto, Vector3.one));
            if(!tuto.data.itemId.StartsWith("mode"))
            {
                tuto.pd.tutorialShown = true;
            }
        }
        switch (challenge.type)
        {
            case ChallengeType.Assassin:
                yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-assassin"), Vector3.one));
                break;
            case ChallengeType.Crash:
                yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-crash"), Vector3.one));
                break;
            case ChallengeType.Destroy:
                yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-destroy"), Vector3.one));
                break;
            case ChallengeType.Save:
                yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-save"), Vector3.one));
                break;
            case ChallengeType.Survival:
                yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("mode-survival"), Vector3.one));
                break;
        }
        i.ResumeSimulation();

        // Launch gameplay!
        state = STATE_NORMAL_PLAY;

        // Trigger avoid car overlaps
        if(onObjectiveDismiss != null) onObjectiveDismiss();

        // Record gameplay sequence using Everyplay
        EveryplayManager.Record();

        // Check unlock edge
        if (CarDefinitionMaster.LevelHasCarUnlock(challenge))
        {
            // Show message if not played 5 times this session only
            string key = "unlock3stars" + cData.challengeId;
            if (!PlayerData.sessionDataInt.ContainsKey(key)) PlayerData.sessionDataInt.Add(key, 0);
            if (PlayerData.sessionDataInt[key] % 5 == 0)
            {
                i.PauseSimulation();
                DialogHelper.ShowDialog("unlock3Stars", new string[] { ScriptLocalization.Play_UnlockCarWith3Stars, ScriptLocalization.Dialog_OK }, DialogType.ALERT, response =>
                {
                    i.ResumeSimulation();
                });
            }
            PlayerData.sessionDataInt[key]++;
        }
    }


    private void OnDestroy()
    {
        EveryplayManager.StopRecording();
        MessageCentral.Publish(GameMessages.ChallengeEnded);
    }

    // Update is called once per frame
    private void Update ()
    {
        // Update the game state when in tme
        if (Time.timeScale != 0 && !simulationPaused)
        {
            UpdateGameState();
        }
    }

    // tracks the performance to switch between more and less accurate physics on the fly
    private void TrackPerformance()
    {
        frameCount++;
        totalDeltaTime += Time.deltaTime;
        if (frameCount > 100)
        {
            float currentFps = frameCount / totalDeltaTime;
            Debug.Log( "Evaluating performance: " + currentFps + " fps with fixed time step at " + Time.fixedDeltaTime );

            if (Time.fixedDeltaTime == SceneGameManager.FAST_LESS_ACCURATE_PHYSICS
                && currentFps > SceneGameManager.FAST_PHYSICS_TRIGGER)
            {
                Debug.Log( "Performance tracking: switching to slow, more accurate physics" );
                Time.fixedDeltaTime = SceneGameManager.SLOW_MORE_ACCURATE_PHYSICS;
            }
            else if (Time.fixedDeltaTime == SceneGameManager.SLOW_MORE_ACCURATE_PHYSICS
                     && currentFps < SceneGameManager.SLOW_PHYSICS_TRIGGER)
            {
                Debug.Log( "Performance tracking: switching to fast, less accurate physics" );
                Time.fixedDeltaTime = SceneGameManager.FAST_LESS_ACCURATE_PHYSICS;
            }

            frameCount = 0;
            totalDeltaTime = 0f;
        }

    }

    // Function that switches between the different game stages or states
    private void ChangeState(int newState)
    {
        // do any exit work needed (right now there is none)

        switch (newState)
        {
            case SceneGameManager.STATE_NORMAL_PLAY:
                if (state == STATE_INSURANCE) Invoke("ResumeSimulation", .5f);
                PowerButtonsManager.BringIn();
                break;
            case SceneGameManager.STATE_INSURANCE:
                PowerButtonsManager.Dismiss();
                PauseSimulation();
                TutorialManager.ShowInsurance(OnInsuranceCallback, insurance);
                break;
            case SceneGameManager.STATE_AFTER_CRASH:
                if (state == STATE_INSURANCE) Invoke("ResumeSimulation", .5f);

                // show a different button set
                PowerButtonsManager.OnGameOver();
                afterCrashTimer = 1.25f;
                break;
            case SceneGameManager.STATE_GAMEOVER_UI:
                EveryplayManager.StopRecording();
                gameOverStopTimer = 0f;
                CalculateEndGameStats();
                PowerButtonsManager.Dismiss();
                ScoreUIManager.HideAll();

                // Directly quits the challenge / Restarts challenge
                StarBar.Hide();
                SolvaRaAudioManager.StopAll();
                SolvaRaAudioManager.PlayBackgroundGameOverMusic();
                break;
        }

        // update to the new state
        state = newState;

    }

    // updates the main four game states each frame
    protected void UpdateGameState()
    {
        switch (state)
        {
            // Wait for player to start
            case STATE_PREGAME:

            break;

            case STATE_NORMAL_PLAY:
            {
                switch(gameMode)
                {
                    case ChallengeType.Crash:
                        int prevScore = score;
                        score = (int)PlayerData.i.GetStat(StatType.CARS_EXPLODED).currentGameValue;
                        if(GameSetup.playMode == Mode.Infinite)
                        {
                            int prevLevelLastIndex = prevScore % 5;
                            int levelLastIndex = score % 5;
                            if(levelLastIndex == 0 && prevLevelLastIndex != 0)
                            {
                                endGameTime += 10;
                            }
                        }
                        break;
                    case ChallengeType.Destroy:
                        score = specialCarCrashCount;
                        break;
                    case ChallengeType.Assassin:
                        score = specialCarCrashCount;
                        break;
                    case ChallengeType.Save:
                        score = (int)PlayerData.i.currentSaveScore;
                        break;	
                    case ChallengeType.Survival:
                        score = (int)gameTimer; // no score really in survival mode
                        break;
                }
				StarBar.StaticUpdate(score);
                // end of level victory conditions, skip if infinite
                if ((score >= levelGoal) && GameSetup.playMode == Mode.Normal)
                {
                    ChangeState(STATE_GAMEOVER_UI); // went through as many cars as intended to win
                }


                CountdownManager.ScoreUpdate(score,levelGoal);

                // individual challenge mode failure conditions
                if (anyCarCrashCount > 0)
                {
                    if ((gameMode == ChallengeType.Save) || (gameMode == ChallengeType.Survival))
                    {
                        if (insurance != null && insurance.unlocked && InsuranceDialog.IsAvailable(score, levelGoal))
                            ChangeState(STATE_INSURANCE);
                        else
                            ChangeState(STATE_AFTER_CRASH);
                        break;
                    }
                }

                if (gameTimer >= endGameTime )
                {
                    if ((gameMode == ChallengeType.Crash) || (gameMode == ChallengeType.Destroy))
                    {
                        if (insurance != null && insurance.unlocked && InsuranceDialog.IsAvailable(score, levelGoal))
                            ChangeState(STATE_INSURANCE);
                        else
                            ChangeState(STATE_GAMEOVER_UI);
                        break;
                    }
                }

                if (specialCarSaveCount > 0 && gameMode == ChallengeType.Assassin )
                {
                    ChangeState(STATE_GAMEOVER_UI);
                    break;
                }
            }

			// Concurrent tick updates of managers should not go here

            // no more checks for wins, speeds won't be increased while we are doign the end of game animation

            // DO NOT PUT ANYTHING HERE -- code must fit inside the state switch statement
            if (state != STATE_NORMAL_PLAY) break;

            EventManager.ins.UpdateManager(score);
            triggeredCarManager.Update(Time.deltaTime);

            // Check injection timers
            injectionTimer -= Time.deltaTime;
            numberOfCarsIncreaseTimer -= Time.deltaTime;

			gameTimer += Time.deltaTime * timerMultiplier;

            gameLength += Time.deltaTime;

            // is there a pause order?
            if (pauseInjectionTimer > 0)
            {
                pauseInjectionTimer -= Time.deltaTime;

            }
            else  // normal operation
            {

                // Can we add a new car?
                if (injectionTimer <= 0)
                {
                    injectionTimer = dataInjectionTimer;

                    // cars on the road is modified in the injection function now
                    // was:the_cars_on the road canonly be incremented upon events
                    if (carsOnTheRoad < currentTargetNumberOfCarsOnTheRoad)
                    {
                        bool isTryingNewInjection = false;
                        do
                        {
                            InjectRandomCar();
                            isTryingNewInjection = Random.value < dataMultiInjectionChance;
                        }
                        while (isTryingNewInjection);
                    }
                }
            }

            // Check the number of cars increase
            if (numberOfCarsIncreaseTimer <= 0)
            {
                numberOfCarsIncreaseTimer = dataCarOnRoadIncreaseTimerNormal;
                currentTargetNumberOfCarsOnTheRoad = Mathf.Min(currentTargetNumberOfCarsOnTheRoad+1, dataMaximumTargetNumberOfCarsOnTheRoad);
            }

            //Change the target persentage
            if (gameMode == ChallengeType.Assassin)
            {
                opposingCarsDecreaseTimer -= Time.deltaTime;
                if (opposingCarsDecreaseTimer < 0)
                {
                    opposingCarsDecreaseTimer = dataOpposingCarsDecreaseDelay ;
                    dataOpposingCarPerTarget = Mathf.Max( dataOpposingCarsPerTargetMin, dataOpposingCarPerTarget - opposingCarsDecreaseValue );
                }
            }

            // Update displayed timer
            bool shouldUpdateUiTextScore = false;


            if (timerDisplayed != (int)gameTimer || shouldUpdateUiTextScore)
            {

                ScoreUIManager.UpdateTimerDisplay(gameTimer, endGameTime);
				timerDisplayed = (int)gameTimer;

                // sound effect for timer (crash and destroy modes only)
                if ((endGameTime - gameTimer) <= 5f && (endGameTime - gameTimer) > 0f)
                {
                    ScoreUIManager.OnLowTimer();
                }
            }

            // Update Score UI
            if (scoreDisplayed != score)
            {
                scoreDisplayed = score;
                ScoreUIManager.UpdateScoreUI(score, gameTimer);
            }

            break;

            case STATE_AFTER_CRASH:

            // we are about to do a game over and cars are crashing
            // Wait an amount of time to display the game over
            afterCrashTimer -= Time.deltaTime;

            if (afterCrashTimer < 0f)
            {
                ChangeState(SceneGameManager.STATE_GAMEOVER_UI);
            }
            break;

            case SceneGameManager.STATE_GAMEOVER_UI:
            // Slow down to a complete stop
            gameOverStopTimer += Time.deltaTime;
            Globals.powerSpeedThrottle = Mathf.Max(0f, 1f - gameOverStopTimer / SceneGameManager.GAMEOVER_TIME_TO_STOP);

            break;

        }
    }



    public void OnCarCrash(Car c)
    {
        if(gameMode == ChallengeType.Save || gameMode == ChallengeType.Survival)
        {
            if(c.selectGizmo != null)
                c.selectGizmo.Show(1f);
        }
        if(state == STATE_NORMAL_PLAY)
        {
            anyCarCrashCount++;
            carsOnTheRoad--;
        }
    }

    //--------------------
    //MISSION INTERACTIONS
    //--------------------
    public void OnCarReachedEndOfSegment(Car veh)
    {
        if (state != STATE_NORMAL_PLAY)
            return;

        //SI on commence une nouvelle etape de sauvegarde
        //On ajoute 1 point de plus
        bool addPointAndFx = false;

        switch(gameMode)
        {
            case ChallengeType.Save:
            case ChallengeType.Survival: addPointAndFx = true; break;
            case ChallengeType.Assassin: if(cData.assassinCar == veh.type) { specialCarSaveCount++; } break;
        }

        if(addPointAndFx)
        {
            int carPoint = veh.GetScoreValue();

            PlayerData.i.incStat(StatType.CAR_SAVED, carPoint);
            InGameCashManager.OnCarSaved(veh);
            SolvaRaAudioManager.PlayIncreaseCounter();
            for (int i = 0; i < carPoint; i++)
                ScoreUIManager.ShowPlusOne();
        }

        if(gameMode == ChallengeType.Save || gameMode == ChallengeType.Survival)
        {
            savingStreak.OnComboEvent(); // Check saving done
        }
    }
    public void OnCarReachExitSensor(BaseVehicle c, Vector3 exitPosition)
    {

    }

    public void OnCarExplosion(Car c)
    {
        if (state != STATE_NORMAL_PLAY)
            return;
        if((gameMode == ChallengeType.Assassin) && (c.type == cData.assassinCar))
        {
            specialCarCrashCount++;
        }
        if((gameMode == ChallengeType.Destroy) && (c.type == cData.assassinCar))
        {
            specialCarCrashCount++;
        }

        if(GameSetup.IsCrash())
        {
            int carPoint = c.GetScoreValue();
            PlayerData.i.incStat(StatType.CARS_EXPLODED, carPoint);
			
            chainReaction.OnComboEvent();

			if(((gameMode == ChallengeType.Assassin) || (gameMode == ChallengeType.Destroy)) && c.type == cData.assassinCar)
				InGameCashManager.OnCarExplosionAssassinTarget(c);
			else
				InGameCashManager.OnCarExplosion(c);
			
            if((gameMode == ChallengeType.Crash) || ((gameMode == ChallengeType.Assassin) && c.type == cData.assassinCar)
				|| ((gameMode == ChallengeType.Destroy) && c.type == cData.assassinCar))
			{
                for (int i = 0; i < carPoint; i++)
	                ScoreUIManager.ShowPlusOne();
			}
			
        }
    }

    public void OnInsuranceCallback(DialogResponse response)
    {
        if (response == DialogResponse.YES)
        {
            insurance.pd.Remove(1);
            PlayerData.i.incStat(StatType.INSURANCE_USED, 1);
            if(gameMode == ChallengeType.Survival || gameMode == ChallengeType.Save)
            {
                StartCoroutine(RemoveCrashedCarsWithUFO());
            }
            else
            {
                CrashInsurance();
            }
        }
        else
        {
            // Continue to crash scene
            if ((gameMode == ChallengeType.Crash) || (gameMode == ChallengeType.Destroy) || (gameMode == ChallengeType.Assassin))
                ChangeState(SceneGameManager.STATE_GAMEOVER_UI);
            else
                ChangeState(SceneGameManager.STATE_AFTER_CRASH);
        }
    }

    //=================
    // PHYSICS
    //=================
    protected static void AllVehiclesToKinematics(bool val)
    {
        foreach (var vt in vehicleTags)
        {
            GameObject[] gos = GameObject.FindGameObjectsWithTag(vt);
            foreach (var go in gos)
            {
                if (val)
                    go.GetComponent<BaseVehicle>().DisableRigidBody();
                else
                    go.GetComponent<BaseVehicle>().EnableRigidBody();
            }
        }
    }


    //__________________
    // Insurance and related helper functions

    protected void CrashInsurance()
    {
        endGameTime += Globals.Data.extraTimeInsurance + 0.1f; // prevent an accidental second insurance pop
        timerDisplayed = -1;
        ChangeState(SceneGameManager.STATE_NORMAL_PLAY);
    }

    protected IEnumerator RemoveCrashedCarsWithUFO()
    {
        yield return new WaitForSeconds(1);
        panelBigUFO.SetActive(true);

        yield return new WaitForSeconds(1);
        SolvaRaAudioManager.PlayTeleport();
        var gos = GameObject.FindGameObjectsWithTag("Car");
        foreach (var go in gos)
        {
            var pos = new Vector3(go.transform.position.x, go.transform.position.y, -14f); // fixed position near screen
            VisualEffectManager.i.Show(13, pos);

            FadeSprite.Do(go.GetComponent<Car>().GetSprite(), EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, 1.0f);
        }

        anyCarCrashCount = 0;
        specialCarCrashCount = 0;
        yield return new WaitForSeconds(1.5f);
        gos = GameObject.FindGameObjectsWithTag("Car");
        foreach (var go in gos)
        {
            RemoveCarFromScene(go.GetComponent<Car>());
        }

        yield return new WaitForSeconds(1.5f);
        panelBigUFO.SetActive(false);
        ChangeState(SceneGameManager.STATE_NORMAL_PLAY);
    }


    //Remove the crashed cars that are outside the outside the stetectlimit arca

    protected void cleanupCrashedCars()
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag("Car");
        foreach (var go in gos)
        {

            Car car = go.GetComponent<Car>();

            // Only remove cars that are still
            if ((car.crashed) && (car.rigidbody.velocity == Vector3.zero))
            {
                if (!car.GetSprite().renderer.bounds.Intersects(boundsCleanupZone))
                {
                    RemoveCarFromScene(go.GetComponent<Car>());
                }
            }

        }
    }

    //Update ui stars and save context
    protected void CalculateEndGameStats()
    {
        EventManager.ins.OnGameOver();
        PropsManager.ins.OnGameOver();

        if (score > challenge.mpd.bestScore)
        {
            challenge.mpd.bestScore = score;
            newBestScore = true;
        }

        gameOver = true;
        won = score >= challenge.data.goals[0];

        if (!won) // Crash/Destroy won't have gameOverTimer buzz if won
        {
            if (gameMode == ChallengeType.Crash || gameMode == ChallengeType.Destroy)
            {
                SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.crashTimerBuzz, 1.0f);
            }
        }
        completedForFirstTime = false;
        Challenge unLockedByForceUnlock = null;
        if (won)
        {
            if (challenge.mpd.starsEarned <= 0)
            {
                completedForFirstTime = true;
                attempts = challenge.mpd.nbTimesPlayed;  // for analyatics
            }

            //Increment stars collected
            int starsDiff = challenge.StarsEarned(score) - challenge.mpd.starsEarned;
            if (starsDiff > 0)
                PlayerData.i.incStat(StatType.STARS_COLLECTED, starsDiff);

            {
                challenge.mpd.starsEarned = Mathf.Max(challenge.mpd.starsEarned, challenge.StarsEarned(score));

                if (GameSetup.playMode == Mode.Normal)
                {
                    // if challenge completed with 1 star, then force next challenge unlocked
                    var nextChallenge = ChallengeMaster.GetNextChallenge(challenge);
                    if (nextChallenge != null)
                        nextChallenge.mpd.forceUnlocked = true;

                    // If map has been completed before moving on, unlock next
                    var probableUnlockedChallenge = ChallengeMaster.GetFirstChallengeOnMap(challenge.data.map, 90);
                    if (probableUnlockedChallenge != null && !probableUnlockedChallenge.mpd.forceUnlocked)
                    {
                        unLockedByForceUnlock = probableUnlockedChallenge;
                        probableUnlockedChallenge.mpd.forceUnlocked = true;
                    }
                }
            }
        }

        cashCollected = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).currentGameValue;  // for animation
        int bonusCoins = InGameCashManager.ApplyCashChallengeCompletionBonus( challenge.StarsEarned(score) );
        cashEarnedBeforeMission = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue - bonusCoins - cashCollected;
        cashEarnedCurrent = (int)PlayerData.i.GetStat(StatType.CASH_EARNED).totalValue;


        if (GameSetup.playMode == Mode.Normal)
        {
            PlayerData.i.incStat(StatType.CHALLENGES_PLAYED, 1);
            if (won)
            {
                PlayerData.i.incStat(StatType.CHALLENGES_CLEARED, 1);
            }
            else
            {
                PlayerData.i.incStat(StatType.CHALLENGES_FAILED, 1);
            }

            if (completedForFirstTime)
            {
                // have to test from menu and infinite also after since it is before all the menus

                // expansion map1  // expansion magic
                if (cData.world == 2 || cData.world == 3)
                {
                    PlayerData.i.incStat(StatType.CHALLENGE_COMPLETE_1ST_EXPANSION, 1);
                }

                PlayerData.i.incStat(StatType.CHALLENGES_COMPLETED, 1);
            }
        }
        else if (GameSetup.playMode == Mode.Infinite)
        {
            PlayerData.i.incStat(StatType.UNLIMITED_PLAYED, 1);
        }

        challenge.mpd.nbTimesPlayed++;  // used for analytics

        PlayerData.i.onGameEnd();

        // Show game over menu
        GameOverUIManager.OnGameOver(challenge, ScoreUIManager.GetScoreString(score, gameTimer), challenge.StarsEarned(score), 
            cashCollected, bonusCoins, newBestScore, won, delegate {
                if(GameSetup.playMode == Mode.Infinite)
                {
                    LeaderboardManager.PostScore(GameSetup.currentLevel, gameMode, score);
                }
                SaveAndLogChallenge();
            }, unLockedByForceUnlock);
        SolvaRaAudioManager.StopAll();

        ItemMaster.CheckForUnlocks();
    }


    private void SaveAndLogChallenge()
    {
        if (savedAndLogged)
        {
            return;
        }

        // Trigger message to ad manager
        MessageCentral.Publish(GameMessages.ChallengeEnded);

        savedAndLogged = true;

        PlayerData.i.Save();  // moved from gameplay to end to give analyaticLog a chance to save

        if (gameOver)
        {
            if ( AppSettings.TESTING )
            {
                Debug.Log( "Log analytics" );
            }

            if (GameSetup.playMode == Mode.Normal)
            {
                AnalyticsComponent.LogLevel( won, score, GameSetup.chal.StarsEarned(score), attempts );

                if (completedForFirstTime)
                {                    
                    AnalyticsComponent.ChallengeCompleted( gameLength );
                }

                if (!won)
                {

                    int num = (int)PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).totalValue;

                    for (int i = 0; i < lostMilestones.Length; i++)
                    {
                        if (lostMilestones[i] == num)
                        {
                            AnalyticsComponent.ChallengeFailMilestone(lostMilestones[i]);
                            break;
                        }
                    }
                }

                int challengePlayed = (int) PlayerData.i.GetStat(StatType.CHALLENGES_PLAYED).totalValue;
                for (int i = 0; i < challengePlayedGroups.Length; i++)
                {
                    if (challengePlayedGroups[i] == challengePlayed)
                    {
                        AnalyticsComponent.ChallengesPlayedMilestone(challengePlayedGroups[i]);
                        break;
                    }
                }

                int challengeCompleted = (int)PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue;
                for (int i = 0; i < challengeCompletedGroups.Length; i++)
                {
                    if (challengeCompletedGroups[i] == challengeCompleted)
                    {
                        AnalyticsComponent.ChallengesCompletedMilestone(challengeCompletedGroups[i]);
                        break;
                    }
                }


            }
            else if (GameSetup.playMode == Mode.Infinite)
            {
                AnalyticsComponent.LogUnlimited(score);
            }


            for (int i = 0; i < cashMilestones.Length; i++)
            {
                if (cashEarnedBeforeMission < cashMilestones[i] && cashEarnedCurrent >= cashMilestones[i])
                {
                    AnalyticsComponent.CoinsEarnedMilestone( cashMilestones[i], ChallengeMaster.CountCompleted() ) ;
                    break;
                }
            }
        }
    }

    // sets up the UI elements for the scene
    protected void InitializeUI()
    {
        ScoreUIManager.Initialize(challenge);
        ScoreUIManager.UpdateScoreUI(score, gameTimer);
        ScoreUIManager.UpdateTimerDisplay(gameTimer, endGameTime);
    }

    /// <summary>
    /// Removes the car from the scene and does some internal book keeping
    /// </summary>
    /// <param name="car">Car to remove</param>
    public void RemoveCarFromScene(BaseVehicle car)
    {
        if (!car.crashed)
        {
            carsOnTheRoad--;
        }
        car.BeingDeleted();
        CarObjectPool.instance.PoolObject(car);
    }

    void RecycleAllCars()
    {
        BaseVehicle[] cars = FindObjectsOfType<BaseVehicle>();
        foreach (BaseVehicle car in cars)
        {
            CarObjectPool.instance.PoolObject(car);
        }
    }


    public void OnQuitButton()
    {
        SolvaRaAudioManager.PlayButton();
        Quit();
    }


    public void OnRestartButton()
    {
        SolvaRaAudioManager.PlayButton();
        Restart();
    }


    public void OnPauseButton()
    {
        PauseSimulation();
        SolvaRaAudioManager.PlayButton();
        PowerButtonsManager.Dismiss();
        PausePanel.BringIn();
        SolvaRaAudioManager.StopAll();
        SolvaRaAudioManager.ins.cityAmbiance.Stop();
    }


    public void OnResumeButton()
    {
        SolvaRaAudioManager.PlayButton();
        ResumeSimulation();
        PausePanel.Dismiss();
        PowerButtonsManager.BringIn();
    }


    public void OnHelpButton()
    {
        SolvaRaAudioManager.PlayButton();
        ShowHelp();
        PausePanel.Dismiss();
    }

    public void ShowHelp()
    {
        StartCoroutine(ShowHelp_());
    }


    private IEnumerator ShowHelp_()
    {
        PausePanel.Dismiss();
        PowerButtonsManager.Dismiss();
        PauseSimulation();
        yield return StartCoroutine(TutorialManager.ShowTutorial(ItemMaster.GetItemById("controls"), Vector3.zero));
        ResumeSimulation();
        PowerButtonsManager.BringIn();
    }


    public void Quit()
    {
        RecycleAllCars();
        EveryplayManager.StopRecording();
        state = SceneGameManager.STATE_LOADING_SCENE;
        SaveAndLogChallenge();

        SceneTransitions.GoBack();
        SolvaRaAudioManager.StopAll();
        SolvaRaAudioManager.ins.cityAmbiance.Stop();
    }


    public void Restart()
    {
        RecycleAllCars();
        EveryplayManager.StopRecording();
        SaveAndLogChallenge();
        state = SceneGameManager.STATE_LOADING_SCENE;

        SceneTransitions.Restart();
    }


    public void NextChallenge()
    {
        RecycleAllCars();
        EveryplayManager.StopRecording();
        SaveAndLogChallenge();
        i.state = SceneGameManager.STATE_LOADING_SCENE;
        SceneTransitions.StartNextChallenge();
    }


    public void ResumeSimulation()
    {
        simulationPaused = false;
        BaseVehicle.pausePhysics = false;
        AllVehiclesToKinematics(false);

        EveryplayManager.Resume();
    }


    public void PauseSimulation()
    {
        EveryplayManager.Pause();

        simulationPaused = true;
        BaseVehicle.pausePhysics = true;
        AllVehiclesToKinematics(true);
    }

    public void PauseInjection(float time)
    {
        pauseInjectionTimer = time;
    }


    public void OnSavingStreakDone(int level)
    {
        InGameCashManager.OnSavingStreak(savingStreak.GetPosition(),level);
    }


    public void OnChainReactionDone(int level)
    {
        InGameCashManager.OnChainReaction(chainReaction.GetPosition(), level);
    }

    public static void ExtendTime(float time)
    {
        i.endGameTime += time;
    }

    public static void NotifyVehicleAdded()
    {
        i.carsOnTheRoad++;
    }

    public bool InjectCar(string carType, bool canSpawnMore, RoadSegment s)
    {
        return InjectCar(CarDefinitionMaster.GetCarDefById(carType), canSpawnMore, s);
    }

    public bool InjectCar(CarDefinition carType, bool canSpawnMore = true, RoadSegment s = null)
    {
        bool injectSuccessful = false;
        if (CarFactory.injectCar(carType, canSpawnMore, s) == true)
        {
            injectSuccessful = true;
            carsOnTheRoad++;
        }
        return injectSuccessful;
    }

    /// <summary>
    /// Injects the car Onto the road, and handles car bookkeeping and multi spawns.
    /// </summary>
    /// <returns></returns>
    public bool InjectRandomCar()
    {
        var injectSuccesseful = false;
		if(gameMode == ChallengeType.Assassin)
		{
            Debug.Log("Assassin: " + opposingCarsCounter + " -- " + dataOpposingCarPerTarget);
            if (opposingCarsCounter < 1f)
            {
                if (CarFactory.injectCar(cData.assassinCar, true, null) == true)
                {
                    injectSuccesseful = true;
                    carsOnTheRoad++;
                    opposingCarsCounter += dataOpposingCarPerTarget;
                }
            }
			else
			{
                if (CarFactory.injectCar(challengeCars.availableCars, true, null) == true)
                {
                    injectSuccesseful = true;
                    carsOnTheRoad++;
                    opposingCarsCounter--;
                }
			}
		}
        else if (isFirstChallenge)
        {
            if (CarFactory.injectCar(challengeCars.GetRandomCar(), false, null) == true)
            {
                injectSuccesseful = true;
                carsOnTheRoad++;

                // new multi injection attempt at spawning the car into the opposing side of the road
                BaseVehicle injectedCar = CarFactory.lastInjection;
                if (injectedCar.segment != null)
                {
                    RoadSegment[] seg = injectedCar.segment.crossing;
                    if (seg != null && seg.Length > 0)
                    {
                        if (CarFactory.injectCar(challengeCars.availableCars, 
                            false, seg[UnityEngine.Random.Range(0, seg.Length)]) == true)
                        {
                            carsOnTheRoad++;
                        }
                    }
                }
            }
        }
		else
		{
            if (CarFactory.injectCar(challengeCars.availableCars, false, null) == true)
            {
                injectSuccesseful = true;
                carsOnTheRoad++;
            }
		}
        return injectSuccesseful;

    }

    
    public void OnButtonVideo()
    {
        SolvaRaAudioManager.PlayButton();
        string videoTitle = "World " + (challenge.data.world + 1) + " - Level " + (challenge.data.order + 1);
        if (GameSetup.playMode == Mode.Infinite)
        {
            videoTitle = "Endless " + challenge.data.name.Replace("\n", " ");
        }
        EveryplayManager.ShowRecordedVideo(videoTitle, score);
    }
    
    public void DrawDebugRoads(RoadSystem roads)
    {
        if(roadLineDebugPrefab == null)
            return;
		

        GameObject group = new GameObject("Road Line Debug Group");

		
        float zedPos = 0;
        foreach (RoadSegment segment in roads.segments)
        {

			
			
            LineRenderer newLine = ((GameObject)Instantiate(roadLineDebugPrefab, Vector3.zero, Quaternion.identity)).GetComponent<LineRenderer>();
            newLine.transform.parent = group.transform;

            float roadZ = -1f - zedPos; // makes roads more like this if we need curving in the back
            zedPos += 0.01f;

            if (segment.GetCurveType() == RoadSegment.CurveType.Bezier)
            {
                int interval2 = 10;
                int pointsToAdd = Mathf.CeilToInt(segment.GetNbPointsInCurve() / interval2);

                newLine.SetVertexCount(pointsToAdd + 1);

                int quick = 0;
                for (int i = 0; i < pointsToAdd; i++)
                {
                    newLine.SetPosition(i, new Vector3(segment.GetXArray()[quick], segment.GetYArray()[quick], roadZ));
                    quick += interval2;
                }

                quick = segment.GetNbPointsInCurve() - 1;
                newLine.SetPosition(pointsToAdd, new Vector3(segment.GetXArray()[quick], segment.GetYArray()[quick], roadZ));
            }
            else
            {
                newLine.SetVertexCount(2);
                newLine.SetPosition(0, new Vector3(segment.startPoint.x, segment.startPoint.y, roadZ));
                newLine.SetPosition(1, new Vector3(segment.endPoint.x, segment.endPoint.y, roadZ));
            }
        }
    }

    #endregion

    public void OnLoaded()
    {
    }

    public void Show()
    {
        ResumeSimulation();
        sceneRootGO.SetActive(true);
    }

    public void Hide()
    {
        PauseSimulation();
        sceneRootGO.SetActive(false);
    }
}
