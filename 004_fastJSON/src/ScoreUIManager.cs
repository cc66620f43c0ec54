/*
 * Drives the in-play HUD. Initialize must run after Awake: it finds the labels by scene object
 * name, sets the score subtitle and the on-screen character, and shows the bottom timer only for
 * timed challenge types. The challenge type is kept in a static field, so the per-update methods
 * format the score and timer without being passed it.
 */
using UnityEngine;
using I2.Loc;

public class ScoreUIManager : MonoBehaviour {
	static ScoreUIManager ins;
	public GameObject goPanel;
	UILabel labelSubScore;
	UILabel labelTimer1;
	UILabel labelScore;
	UILabel labelCash;
	GameObject goTimer;
	GameObject goCashDisplayCoins;
	GameObject goCenterAnchor;

	UISprite onScreenCharacter;

    public Camera uiCamera;

	Vector3 origLabelScale;
	static ChallengeType gameMode;
	static Challenge currentChallenge;
	static Vector3 tempPos;
	public Vector3 baseLocationForPlusOne;
	static Vector3 halfOne = new Vector3(0.5f, 0.5f, 0f);
	
	void Awake () {
		ins = this;
	}
	
	void Start () {
	}
	
	public static void Initialize (Challenge challengeIn) {
		gameMode = challengeIn.type;
		currentChallenge = challengeIn;

		// Objects are found by exact name. If one is missing, GetComponent is called on null and
		// throws.
		ins.labelScore = GameObject.Find("label score").GetComponent<UILabel>();
		ins.labelCash = GameObject.Find("label cash").GetComponent<UILabel>();
		ins.labelTimer1 = GameObject.Find("label timer").GetComponent<UILabel>();
		ins.labelSubScore = GameObject.Find("label score description").GetComponent<UILabel>();
		ins.goCashDisplayCoins = GameObject.Find("cash display coins").gameObject;
		ins.goCenterAnchor = GameObject.Find("center ui anchor").gameObject;
		// Saves the timer's scale before any punch animation, so OnLowTimer can reset to it.
		ins.origLabelScale = ins.labelTimer1.transform.localScale;
		ins.onScreenCharacter = GameObject.Find("on screen character").GetComponent<UISprite>();

		if (GameSetup.IsCrash()) {
			ins.onScreenCharacter.spriteName = "devil";
		} else {
			ins.onScreenCharacter.spriteName = "angel";
		}

		switch (gameMode) {
		case ChallengeType.Save:
			ins.labelSubScore.text = ScriptLocalization.Play_ScoreDesc_Save;
			break;
		case ChallengeType.Assassin:
		case ChallengeType.Crash:
			ins.labelSubScore.text = ScriptLocalization.Play_ScoreDesc_Explosions;
			break;
		case ChallengeType.Destroy:
			ins.labelSubScore.text = ScriptLocalization.Play_ScoreDesc_Destroy;
			break;
		case ChallengeType.Survival:
			ins.labelSubScore.text = ScriptLocalization.Play_ScoreDesc_Survival;
			break;
		}

		ins.goTimer = GameObject.Find("timer bottom");
		// The timer stays visible only for Crash and Destroy, the same types UpdateTimerDisplay
		// writes to.
		if (gameMode != ChallengeType.Crash && gameMode != ChallengeType.Destroy) {
			ins.goTimer.SetActive(false);
		}
		ins.labelTimer1.text = string.Empty;
		UpdateGoalUI();

		if (GameSetup.playMode == Mode.Infinite) {
			GameObject bar = GameObject.Find("score and bar");
			// Moves the bar up 50 units in Infinite mode. The shift adds to the current position,
			// so each call to Initialize moves it again.
			bar.transform.localPosition += new Vector3(0, 50, 0);
		}
	}
	
	public static void UpdateScoreUI (int score, float gameTimer) {
		ins.labelScore.text = GetScoreString(score, gameTimer);
		// Places the subtitle right after the score text by adding the label's printed width to
		// its x position, so it follows the number as the number grows.
		ins.labelSubScore.transform.localPosition = new Vector3(ins.labelScore.transform.localPosition.x + ins.labelScore.printedSize.x, ins.labelSubScore.transform.localPosition.y, ins.labelSubScore.transform.localPosition.z);
	}

	public static void UpdateGoalUI () {
		if (currentChallenge.data.goals == null) {
			return;
		}
		switch(GameSetup.playMode) {
		case Mode.Missions:
			break;
		case Mode.Infinite:
			break;
		}
	}
	
	public static string GetScoreString (int score, float gameTimer) {
		switch (gameMode) {
		case ChallengeType.Save:
		case ChallengeType.Assassin:
		case ChallengeType.Crash:
		case ChallengeType.Destroy:
			return score.ToString();
		case ChallengeType.Survival:
			// Survival shows elapsed time, the listed scoring types show the raw number, and any
			// other type shows an empty string.
			return TimeStrings.ToTime(gameTimer);
		default:
			return string.Empty;
		}
	}
	
	public static void UpdateTimerDisplay (float gameTimer, float endGameTime) {
		switch (gameMode) {
		case ChallengeType.Crash:
		case ChallengeType.Destroy:
			// Shows the time remaining. Example: endGameTime 60 and gameTimer 45.5 give 14.5
			// seconds.
			ins.labelTimer1.text = TimeStrings.ToTime(endGameTime - gameTimer);
			break;
		}
	}
	
	public static void OnLowTimer () {
		SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.crashTimerBeep);
		// Resets the scale before punching, so repeated low-timer calls do not stack growth.
		ins.labelTimer1.transform.localScale = ins.origLabelScale;
		PunchScale.Do(ins.labelTimer1.gameObject, Vector3.one * 2, 0.5f);
	}

	public static void HideAll () {
		ins.goPanel.SetActive(false);
		ins.uiCamera.gameObject.SetActive(false);
	}

	public static void ShowPlusOne () {
		GameObject labelGo = VisualEffectManager.i.Show(UIEffectType.PlusOne, Vector3.one, Quaternion.identity);
		// Reparented under the score label's parent so that its local position is measured in the
		// same space as the score label.
		labelGo.transform.parent = ins.labelScore.transform.parent;

		// The integer Range excludes its maximum, so x falls in -35..34 and y in 70..129 above the
		// score label.
		labelGo.transform.localPosition = ins.labelScore.transform.localPosition + 
			new Vector3(Random.Range(-35, 35), 100 + Random.Range(-30,30),  0);
		labelGo.GetComponent<UISprite>().MakePixelPerfect();
		// Shrinks the sprite to 60% of the size MakePixelPerfect gives it.
		labelGo.transform.localScale *= 0.6f;
	}

	public static void ShowCrashPenalty (Vector3 worldPos) {
	}

	public static Vector3 GetCoinDisplayPosition () {
		// Converts the coin icon's UI-camera position to a world point under the main camera,
		// using the same mapping as the game-over stars.
		return Camera.main.ViewportToWorldPoint(ins.uiCamera.WorldToViewportPoint(ins.goCashDisplayCoins.transform.position));
	}
}
