using UnityEngine;

/*
 * Used as a static to check if we should take a screenshot of the current
 * game scene. Determines when the action is at its best.
 */ 
public static class ScreenshotManager {

	private static ChallengeType gameMode;
	
	private static int screenShotExplosions;
	private static int shotCarsInPlay;
	private static bool shotTaken;
	private static float timer;

	private static ComboEffect chainReaction;

	/// <summary>
	/// Must be called for each challenge before CheckForKodakMoment. The thresholds start at 1
	/// explosion and 3 cars.
	/// </summary>
	public static void Init(Challenge challengeIn){
		gameMode = challengeIn.type;
		screenShotExplosions = 1;
		shotCarsInPlay = 3;
		shotTaken = false;
		timer = 0f;
		
		chainReaction = ComboEffect.GetByName("chain reaction");
	}
	

	/// <summary>
	/// Called once per frame. The chain-reaction count only triggers a shot when it beats the best
	/// count so far, e.g. 1 then 2 then 3.
	/// </summary>
	public static void CheckForKodakMoment(int carsInPlay){

		if(gameMode == ChallengeType.Crash || gameMode == ChallengeType.Assassin){
			if(chainReaction.eventCount > screenShotExplosions){
				screenShotExplosions = chainReaction.eventCount;
				TakeShot();
			}
		}else if(gameMode != ChallengeType.Crash && carsInPlay > shotCarsInPlay){
			shotCarsInPlay = carsInPlay;
			timer = 1F;
		}

		// A new car high during the countdown resets the timer to 1 second, which pushes the shot
		// back.
		if(timer > 0){
			timer -= Time.deltaTime;
			if(timer <= 0){
				TakeShot();
				timer = 0;
			}
		}
	}
	private static void TakeShot(){
		CaptureScreen.MainCameraTakeShot();
		shotTaken = true;
	}
}
