/*
 * Runs the end-of-round screen through static methods that act on the single scene instance stored
 * in Awake; Start collects anchors and hides every element. OnGameOver stores the round's results
 * in instance fields, fills the score labels, turns on the UI camera and starts BringInPrivate.
 * The coroutines it launches read that stored state, so OnGameOver must set it first.
 * BringInPrivate may play a loss animation for the challenge type, then picks one of three timed
 * sequences: car unlock, rating prompt, or the plain panel. Each sequence runs several delayed
 * coroutines side by side, and the button handlers pass control to the scene game manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class GameOverUIManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake and dereferenced by every static method, so Hide and OnGameOver fail with a
	/// null reference if they run before this component has awoken.
	/// </summary>
	private static GameOverUIManager ins = null;

	const float DIMER_BRINGIN_TIME = 1.0f;
	const string PLAY = "play";
	const float SCALED = 1.5f;
	const float TRANS_TIME = 0.2f;
	const float WAIT_TIME = 0.2f;

	public UILabel labelScoreText;
	public UILabel labelScoreValue;
	public UILabel labelMoneyValue;
	public GameObject goScore ;
	public GameObject goMoney;
	public Camera uiCamera;
	public Transform goDimmer;
	public UISprite[] stars;
	public GameObject[] starSFX;

	public GameObject gameOverPanel;
	public Transform scoreLabels;
	public GameObject btnMenu;
	public GameObject btnReplay;
	public GameObject btnNextLevel;
	public GameObject btnCollectorsClub;
	public GameObject btnStore;

	public UISprite scoreNewBest;

	/// <summary>
	/// Filled in Start with direct children that carry a UIAnchor; grandchildren are not searched.
	/// </summary>
	List<GameObject> anchors;

	public GameObject spriteChallenge;
	public GameObject spriteFailed;
	public GameObject spriteCleared;
	public UILabel labelLevelName;
	public UISprite spriteFlag;
	public GameObject btnMoreGames;

	public GameObject thumbnailObject;
	public UITexture thumbnailTexture;

	/// <summary>
	/// Static, so it keeps its value from one round to the next. It starts at 0, which makes the
	/// first failed round after nine minutes of real time eligible for an interstitial.
	/// </summary>
	static float timeCheck = 0f;

	int starsEarned;
	
	ChallengeType gameMode;
	
	GameObject goCoroutiner;
	EmptyBehaviour coroutiner;
	bool isBestScore;
	bool isBestCombo;
	bool won;
	Challenge currentChallenge;
	Challenge unlimitedChallengeUnlocked;
	
	void Awake () {
		ins = this;
	}
	
	void Start () {
		// Coroutines run on a separate GameObject because Hide deactivates this one. Unity stops
		// coroutines on an inactive object and will not start new ones there, so the timed
		// sequences could not run from this object.
		goCoroutiner = new GameObject("Gameover coroutines");
		coroutiner = goCoroutiner.AddComponent<EmptyBehaviour>();
		
		anchors = new List<GameObject>();
		foreach (Transform child in transform) {
			if (child.GetComponent<UIAnchor>() != null ) {
				anchors.Add(child.gameObject);
			}
		}
		
		// Starts hidden; OnGameOver reactivates the camera and this object.
		Hide();
	}
	
	public static void Hide () {
		ins.uiCamera.gameObject.SetActive(false);
		ins.gameObject.SetActive(false);
		
		ins.goScore.gameObject.SetActive(false);
		ins.goMoney.gameObject.SetActive(false);
		
		ins.goDimmer.gameObject.SetActive(false);

		// Hide indexes stars and starSFX at 0 to 2, so both arrays need at least three entries.
		ins.stars[0].gameObject.SetActive(false);
		ins.stars[1].gameObject.SetActive(false);
		ins.stars[2].gameObject.SetActive(false);

		ins.gameOverPanel.gameObject.SetActive(false);
		ins.scoreLabels.gameObject.SetActive(false);
		
		ins.btnMenu.gameObject.SetActive(false);
		ins.btnReplay.gameObject.SetActive(false);
		ins.btnNextLevel.gameObject.SetActive(false);
		ins.btnCollectorsClub.gameObject.SetActive(false);

		ins.scoreNewBest.gameObject.SetActive(false);

		ins.spriteChallenge.gameObject.SetActive(false);
		ins.spriteFailed.gameObject.SetActive(false);
		ins.spriteCleared.gameObject.SetActive(false);
		ins.labelLevelName.gameObject.SetActive(false);
		ins.spriteFlag.gameObject.SetActive(false);

		ins.btnMoreGames.SetActive(false);
		ins.thumbnailObject.SetActive(false);

		ins.btnStore.SetActive(false);
		ins.starSFX[0].gameObject.SetActive(false);
		ins.starSFX[1].gameObject.SetActive(false);
		ins.starSFX[2].gameObject.SetActive(false);
	}
	
	public static void OnGameOver (
		Challenge chal,
		string scoreStr,
		int starsEarned, 
		int cashCollected, 
		int completionBonus, 
		bool newBestScore, 
		bool won,
		VoidDelegate onCompleted,
		Challenge unlimitedChallengeUnlocked
	) {
		ins.currentChallenge = chal;
		ins.starsEarned = starsEarned;
		ins.gameMode = chal.type;
		ins.isBestScore = newBestScore;
		ins.won = won;
		ins.unlimitedChallengeUnlocked = unlimitedChallengeUnlocked;

		// Types without a case here leave labelScoreText with whatever text it already had.
		switch (chal.type) {
		case ChallengeType.Save:
			ins.labelScoreText.text = ScriptLocalization.Play_ScoreDesc_Save;
			break;
		case ChallengeType.Assassin:
		case ChallengeType.Crash:
			ins.labelScoreText.text = ScriptLocalization.Play_ScoreDesc_Explosions;
			break;
		case ChallengeType.Destroy:
			ins.labelScoreText.text = ScriptLocalization.Play_ScoreDesc_Destroy;
			break;
		case ChallengeType.Survival:
			ins.labelScoreText.text = ScriptLocalization.Play_ScoreDesc_Survival;
			break;
		}
		ins.labelScoreValue.text = scoreStr;
		ins.labelMoneyValue.GetComponent<GameOverCashAnimator>().AssignValues(cashCollected, completionBonus);
		ins.uiCamera.gameObject.SetActive(true);
		ins.gameObject.SetActive(true);
		
		// Runs on the helper object's runner, so the sequence carries on even if Hide deactivates
		// this object partway through.
		ins.coroutiner.StartCoroutine(ins.BringInPrivate(onCompleted));		
	}

	IEnumerator BringInPrivate (VoidDelegate onCompleted) {
		// Only a loss plays an intro animation, and the sequence waits for it to finish. Destroy
		// has no case, so a lost Destroy round goes straight to the dimmer.
		if (!won) {
			switch (gameMode) {
			case ChallengeType.Assassin:
				yield return coroutiner.StartCoroutine(MissedOneAnimation.ins.Animate());
				break;
			case ChallengeType.Crash:
				yield return coroutiner.StartCoroutine(TimeUpAnimation.ins.Animate());
				break;
			case ChallengeType.Save:
			case ChallengeType.Survival:
				yield return coroutiner.StartCoroutine(CrashedAnimatin.ins.Animate());
				break;
			}
 		}

		goDimmer.gameObject.SetActive(true);
		
		labelLevelName.gameObject.SetActive(true);
		if (GameSetup.playMode == Mode.Missions) {
			labelLevelName.text  =  "Level #" + ins.currentChallenge.GetMissionNumber().ToString();
		} else {
			labelLevelName.text = LevelData.GetLocalizedNamed(GameSetup.chal.data.map);
		}

		// The first branch that matches decides the result. A car unlock, an earlier rating or a
		// loss all suppress the prompt. Each flag is set when its prompt fires, so each prompt
		// appears at most once. Example with triggers of 3 and 10: the win that takes completed
		// challenges to 3 asks and sets the first flag, and later wins ask again only once the
		// count reaches 10.
		bool askToRate = false;
		if (CarUnlockManager.AnyCarUnlock()) {
			askToRate = false;
		} else if (PlayerData.i.hasRated) {
			askToRate = false;
		} else if (!won) {
			askToRate = false;
		} else if (!PlayerData.i.askedToRateFirstTime && PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue >= Globals.Data.rateWinCohortBFirstTrigger) {
			askToRate = true;
			PlayerData.i.askedToRateFirstTime = true;
		} else if (!PlayerData.i.askedToRateSecondTime && PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).totalValue >= Globals.Data.rateWinCohortBSecondTrigger) {
			askToRate = true;
			PlayerData.i.askedToRateSecondTime = true;
		} 

		// In the unlock and rate paths the panel and buttons wait for the follow-up coroutine at
		// 3.5 s. Along the way the score shows at 0 s, onCompleted fires at 0.5 s, the clear
		// message at 0.75 s and the Everyplay thumbnail at 2.0 s.
		if (CarUnlockManager.AnyCarUnlock()) {
			coroutiner.StartCoroutine(ShowScore(0.0f));
			if (GameSetup.playMode == Mode.Missions) {
				coroutiner.StartCoroutine(ShowClearMessage(.75f));
			}
			coroutiner.StartCoroutine(ShowEveryplay(2.0f));
			coroutiner.StartCoroutine(SendCompleted(onCompleted, 0.5f));
			coroutiner.StartCoroutine(ShowCarUnlocked(3.5f));
		} else if (askToRate) {
			coroutiner.StartCoroutine(ShowScore(0.0f));
			if (GameSetup.playMode == Mode.Missions) {
				coroutiner.StartCoroutine(ShowClearMessage(.75f));
			}
			coroutiner.StartCoroutine(ShowEveryplay(2.0f));
			coroutiner.StartCoroutine(SendCompleted(onCompleted, 0.5f));
			coroutiner.StartCoroutine(ShowRateDialog(3.5f));
		} else {
			// In the plain path the panel and bottom buttons appear at once, and the ad check
			// follows at 1.3 s.
			gameOverPanel.SetActive(true);
			coroutiner.StartCoroutine(ShowScore(0.0f));
			coroutiner.StartCoroutine(ShowBottomButtons(0.0f));
			if (GameSetup.playMode == Mode.Missions) {
				coroutiner.StartCoroutine(ShowUnlocks(3.5f));
				coroutiner.StartCoroutine(ShowClearMessage(.75f));
			}
			coroutiner.StartCoroutine(ShowAds(1.3f, won));
			coroutiner.StartCoroutine(ShowEveryplay(2.0f));
			coroutiner.StartCoroutine(SendCompleted(onCompleted, 0.5f));		
		}
	}
	
	IEnumerator ShowCarUnlocked (float delay) {
		yield return new WaitForSeconds(delay);
		// The unlock step runs only when an unlimited challenge was unlocked in Missions mode.
		if (unlimitedChallengeUnlocked != null && GameSetup.playMode == Mode.Missions) {
			yield return coroutiner.StartCoroutine(ShowUnlocks(0.0f));
		}
		yield return coroutiner.StartCoroutine(CarUnlockManager.CheckForUnlocks(SceneGameManager.i));
		yield return coroutiner.StartCoroutine(ShowBottomButtons(0.0f));
		// The panel becomes active only after the unlock checks and the buttons have finished.
		gameOverPanel.SetActive(true);
	}

	IEnumerator SendCompleted (VoidDelegate onCompleted, float delay) {
		yield return new WaitForSeconds(delay);
		if (onCompleted != null) {
			onCompleted();
		}
	}

	IEnumerator ShowScore (float delay) {
		yield return new WaitForSeconds(delay);
		goScore.SetActive(true);
		goMoney.SetActive(true);
		if (isBestScore) {
			scoreNewBest.gameObject.SetActive(true);
		} else {
			scoreNewBest.gameObject.SetActive(false);
		}
		scoreLabels.gameObject.SetActive(true);
		// The score labels slide from x = -200 to 0 over 0.5 s. The new-best badge grows from zero
		// to the scale it had before this call, because localScale is read before the animation
		// starts.
		AnimatePosition.Do(scoreLabels.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(-200, 0, 0), Vector3.zero, EZAnimation.linear, 0.5f);
		AnimateScale.Do(scoreNewBest.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, scoreNewBest.transform.localScale, EZAnimation.linear, 0.4f);
	}

	IEnumerator ShowRateDialog (float delay) {
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);		
		}
		
		// isDone is captured by the dialog's callback, and the loop polls it once per frame, so
		// the rest of the sequence waits until the dialog reports it has closed.
		bool isDone = false;
		RateMyAppDialog.Show(delegate() {
			isDone = true;
		});
		while (!isDone) {
			yield return null;
		}
		if (unlimitedChallengeUnlocked != null && GameSetup.playMode == Mode.Missions) {
			yield return coroutiner.StartCoroutine(ShowUnlocks(0.0f));
		}
		gameOverPanel.SetActive(true);
		yield return coroutiner.StartCoroutine(ShowBottomButtons(0.0f));
		yield return coroutiner.StartCoroutine(CarUnlockManager.CheckForUnlocks(SceneGameManager.i));
	}

	IEnumerator ShowBottomButtons (float delay) {
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}

		btnMenu.gameObject.SetActive(true);
		btnReplay.gameObject.SetActive(true);
		btnStore.gameObject.SetActive(true);
		
		btnCollectorsClub.gameObject.SetActive(true);
		// The parent is activated as well, because an active child under an inactive parent stays
		// hidden.
		btnCollectorsClub.transform.parent.gameObject.SetActive(true);
		
		// Next Level appears only in Missions mode when the next challenge is unlocked, and it is
		// switched off explicitly in every other case.
		if (GameSetup.playMode == Mode.Missions && ChallengeMaster.IsNextChallengeUnlocked(currentChallenge)) {
			btnNextLevel.gameObject.SetActive(true);
		} else {
			btnNextLevel.gameObject.SetActive(false);
		}
	}

	IEnumerator ShowAds (float delay, bool won) {
		// With ads disabled the coroutine ends before btnMoreGames is shown, so that button stays
		// hidden.
		if (!Globals.adsEnabled) {
			yield break;
		}
		yield return new WaitForSeconds(delay);
		
		// The interstitial shows only on a loss, and no more often than once per 540 s of real
		// time. Example: after an ad at 600 s, the next can show only after 1140 s.
		if (!won && Time.realtimeSinceStartup - timeCheck > 9 * 60f )
		{
			AdController.ShowInterstitial(null, 0f, "GameOver-Fail");
			timeCheck = Time.realtimeSinceStartup;
		}

		btnMoreGames.SetActive(true);
	}

	/// <summary>
	/// Finishes after a single frame, so a caller that yields on it resumes on the next frame.
	/// </summary>
	IEnumerator ShowUnlocks (float delay) {
		yield return null;
	}
	
	IEnumerator ShowClearMessage (float delay) {
		yield return new WaitForSeconds(delay);

		spriteChallenge.SetActive(true);
		spriteFlag.gameObject.SetActive(true);

		yield return new WaitForSeconds(.5f);

		// Fail or clear sprite appears 0.5 s after the challenge banner, with a punch to 1.6 times
		// its scale.
		if (!won) {
			spriteFailed.SetActive(true);
			PunchScale.Do(spriteFailed, Vector3.one * 1.6f, 0.8f);
		} else {
			spriteCleared.SetActive(true);
			PunchScale.Do(spriteCleared, Vector3.one * 1.6f, 0.8f);
		}
		
		int count = 0;
		// Stars appear 0.5 s apart, and starsEarned indexes both stars and starSFX, so it must not
		// exceed either array's length. Pitch rises by 0.14 per star, giving 1.0, 1.14 and 1.28
		// for three stars.
		while (count < ins.starsEarned) {
			yield return new WaitForSeconds(0.5f);
			stars[count].gameObject.SetActive(true);

			AnimateScale.Do(stars[count].gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 3, stars[count].transform.localScale, EZAnimation.spring, 0.3f);

			// Maps the star's position from the UI camera to a viewport point and back through the
			// main camera, so the effect lands over the star. The effect keeps its own z.
			Vector3 sfxPos = Camera.main.ViewportToWorldPoint(uiCamera.WorldToViewportPoint(stars[count].transform.position));
			sfxPos.z = starSFX[count].transform.position.z;
			starSFX[count].transform.position = sfxPos;
			starSFX[count].SetActive(true);
			SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.bonus, 1f, 1f + 0.14f * count);
			count ++;
		}
	}
	
	IEnumerator ShowEveryplay (float delay) {

		// Skips the thumbnail entirely where Everyplay is unsupported, without waiting for the
		// delay.
		if (!EveryplayManager.isSupported) {
			yield break;
		}

		yield return new WaitForSeconds(delay);

		EveryplayManager.DisplayThumbnail(thumbnailObject, thumbnailTexture);
	}
	
	public void OnQuitButton () {
		SolvaRaAudioManager.PlayButton();
		SceneGameManager.i.Quit();
	}

	public void OnButtonStore () {
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToStore(SceneGameManager.i, 2);
	}
	
	public void OnRestartButton () {
		SolvaRaAudioManager.PlayButton();
		SceneGameManager.i.Restart();
	}
	
	public void OnNextLevelButton () {
		SolvaRaAudioManager.PlayButton();
		SceneGameManager.i.NextChallenge();
	}
	
	void OnButtonCollectorsClub () {
		SolvaRaAudioManager.PlayButton();
		SceneTransitions.ToCollectorClub(SceneGameManager.i, null);
	}

	void OnMoreGames () {
		SolvaRaAudioManager.PlayButton();
		AdController.MoreGames();
	}
}
