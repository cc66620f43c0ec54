// The services the game reports to and asks from: the three analytics providers (Amplitude through its Java calls,
// Google UA, Unity Analytics with its events POST), the ad networks behind AdController, the replay recorder
// (Everyplay), rate-my-app and leaderboards. What a stand-in was handed is read from what it printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Xunit;

[Collection("Game")]
public class ServicesTests
{
	internal static string Logged(Action run)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	// The properties handed to Amplitude with the named event, read from the Java calls the stand-in printed; null if
	// the event was not sent.
	static Dictionary<string, string> Amplitude(string log, string eventName)
	{
		Dictionary<string, string> props = new Dictionary<string, string>();
		foreach (string line in log.Split('\n').Select(l => l.TrimEnd('\r')))
		{
			if (line == "Java: new org.json.JSONObject()")
				props.Clear();
			Match put = Regex.Match(line, @"\.put\(.*\(java\.lang\.String\(""(.*?)""\), java\.lang\.\w+\(""?(.*?)""?\)\)$");
			if (put.Success)
				props[put.Groups[1].Value] = put.Groups[2].Value;
			if (line.StartsWith("Java: com.amplitude.api.Amplitude.logEvent(\"" + eventName + "\""))
				return props;
		}
		return null;
	}

	static void Click(GameObject go)
	{
		go.SendMessage("OnClick");
		EngineHost.RunFrames(3);
	}

	static StoreListlItem StoreTile(int listId, int n)
	{
		MenuGameManager.i.hud.buttonStore.SendMessage("OnClick");
		Assert.True(EngineHost.RunUntil(() => StoreController.i != null, 60), "the store did not open");
		EngineHost.RunFrames(3);
		StoreListTab tab = StoreController.i.tabs.First(t => t.list.storeListId == listId);
		Click(tab.gameObject);
		return tab.list.transform.Find("item " + n).GetComponent<StoreListlItem>();
	}

	static float Stat(StatType s)
	{
		return PlayerData.i.GetStat(s).totalValue;
	}

	static GameObject Dialog(string name)
	{
		return GameObject.Find("dialog " + name);
	}

	// Runs frames, answering with OK any dialog that asks (tutorials, objectives), until the condition holds.
	static bool Until(Func<bool> cond, float seconds)
	{
		for (int f = 0; f < seconds / EngineHost.frameTime; f++)
		{
			if (cond())
				return true;
			DialogHelper asking = UnityEngine.Object.FindObjectsOfType<DialogHelper>().FirstOrDefault(d => d.transform.Find("button ok") != null && d.transform.Find("button ok").gameObject.activeInHierarchy);
			if (asking != null)
				Click(asking.transform.Find("button ok").gameObject);
			EngineHost.Frame();
		}
		return cond();
	}

	// Plays the challenge as the menu tile starts it, until the game-over screen.
	static void PlayToGameOver(Challenge chal, Action play = null)
	{
		SceneTransitions.StartGame(chal);
		Assert.True(Until(() => Application.loadedLevelName == "Play" && SceneGameManager.i != null && SceneGameManager.i.state == 0, 20));
		if (play != null)
			play();
		Assert.True(Until(() => SceneGameManager.i.state == SceneGameManager.STATE_GAMEOVER_UI, 90));
	}

	static void Tap(Car car)
	{
		POINTER_INFO touch = new POINTER_INFO();
		touch.devicePos = Camera.allCameras[0].WorldToScreenPoint(car.transform.position);
		touch.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		UIManager.DeliverTouch(touch);
		touch.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
		UIManager.DeliverTouch(touch);
		EngineHost.Frame();
	}

	// The first car on screen that fits.
	static Car Wait(Func<Car, bool> fits)
	{
		Car car = null;
		Assert.True(Until(() => (car = SceneGameManager.activeCars.FirstOrDefault(c => !c.crashed && Mathf.Abs(c.transform.position.x) < 5f && Mathf.Abs(c.transform.position.y) < 3f && fits(c))) != null, 30));
		return car;
	}

	// Assassin won: the player blows up the first target with a double-tap, and the game ends when the next escapes.
	static void WinAssassin(Challenge assassin)
	{
		assassin.mpd.starsEarned = 0;
		ItemMaster.GetItemById("double-tap").pd.unlocked = true;
		ItemMaster.GetItemById("double-tap").pd.SetQuantity(1);
		PlayToGameOver(assassin, () => {
			Car target = Wait(c => c.type == "v-moto");
			Tap(target);
			Tap(target);
		});
		Assert.True(assassin.mpd.starsEarned > 0);
	}

	// With every car collected no car reveal takes the game-over screen's turn; the flags are given back after.
	static void WithEveryCarCollected(Action run)
	{
		Dictionary<CarDefinition, bool> was = CarDefinitionMaster.allCars.ToDictionary(c => c, c => c.pd.collected);
		try
		{
			foreach (CarDefinition car in was.Keys)
				car.pd.collected = true;
			run();
		}
		finally
		{
			foreach (KeyValuePair<CarDefinition, bool> car in was)
				car.Key.pd.collected = car.Value;
		}
	}

	// Job: from the start, a new player's first session, a store visit and a purchase with coins reach Amplitude (as
	// Java calls) and Google UA with the values the game computed; quitting ends the Amplitude session and uploads.
	[Fact]
	public void Analytics_StartStoreAndPurchaseReachAmplitudeAndGoogleUA()
	{
		TestGame.Reset();
		PlayerData.i.ResetUserInfo();
		string log = Logged(() => {
			TestGame.Boot();
			Item ufo = ItemMaster.GetItemById("ufo");
			ufo.Unlock(false);
			ItemMaster.GetItemById("cash").pd.SetQuantity(1000);
			PlayerData.i.GetStat(StatType.CASH_SPENT).SetTotal(800);
			Click(StoreTile(1, 0).gameObject);
			EngineHost.Quit();
		});

		Assert.Contains("Amplitude.startSession()", log);
		Assert.Contains(" 1.2.1 YOUR_TRACKING_CODE user " + PlayerData.GetUserID(), log);
		Assert.Empty(Amplitude(log, "New Player"));
		Assert.Equal(Stat(StatType.SESSIONS_PLAYED).ToString(), Amplitude(log, "Play Sessions")["session number"]);
		Assert.Contains("Amplitude.logEvent(\"Daily Player Active\")", log);
		Assert.Contains("GoogleUA: event Game Launch /  /  = 1", log);
		Assert.Contains("GoogleUA: event New Player /  /  = 1", log);
		Assert.Contains("GoogleUA: event Player Active /  /  = 1", log);

		Assert.Equal(Stat(StatType.CHALLENGES_COMPLETED).ToString(), Amplitude(log, "Store Visit")["challenges completed"]);
		Assert.Contains("GoogleUA: event Store / none /  = 1", log);

		Dictionary<string, string> bought = Amplitude(log, "Virtual Item Purchased");
		Assert.Equal("ufo", bought["name"]);
		Assert.Equal("300", bought["item price"]);
		Assert.Equal(AnalyticsComponent.GetChallengePlayedGroup(), bought["played"]);
		Assert.NotNull(Amplitude(log, "Virtual Item Purchased - ufo"));
		Assert.Contains("GoogleUA: event Virtual Purchase / ufo / none = 300", log);
		Assert.Equal("1000", Amplitude(log, "Coins Spent Milestone - 1000")["coins spent - total"]);

		Assert.Contains("Amplitude.endSession()", log);
		Assert.Contains("Amplitude.uploadEvents()", log);
	}

	// Job: a paid pack bought in the store reaches the three providers; Unity Analytics posts the session's start
	// (appStart and deviceInfo) and then the transaction (70% of the price, in USD), each with the session's header, to
	// the events end point from ANALYTICS_EVENTS_URL, here a local listener.
	[Fact]
	public void UnityAnalytics_StartAndPurchasePostTheirEventsToTheEventsEndPoint()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string url = "http://" + IPAddress.Loopback + ":" + port + "/events/";
		List<string> posts = new List<string>();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		listener.Start();
		listener.BeginGetContext(Received, null);
		void Received(IAsyncResult r)
		{
			try
			{
				HttpListenerContext c = listener.EndGetContext(r);
				string body = new StreamReader(c.Request.InputStream).ReadToEnd();
				c.Response.StatusCode = 200;
				c.Response.Close();
				lock (posts)
					posts.Add(c.Request.HttpMethod + " " + c.Request.ContentType + " " + body);
				listener.BeginGetContext(Received, null);
			}
			catch (Exception) { }
		}

		Environment.SetEnvironmentVariable("ANALYTICS_EVENTS_URL", url);
		string log;
		try
		{
			log = Logged(() => {
				TestGame.Boot();
				StoreListlItem coins = StoreTile(3, 1);
				Unibiller.answerPaidForTests = true;
				Click(coins.gameObject);
				Unibiller.answerPaidForTests = false;
				// The request runs in real time: frames go on until the listener has it, or 10 s have passed.
				for (DateTime end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end && !EngineHost.RunUntil(() => { lock (posts) return posts.Count >= 3; }, 1); )
					System.Threading.Thread.Sleep(10);
			});
		}
		finally
		{
			Unibiller.answerPaidForTests = false;
			Environment.SetEnvironmentVariable("ANALYTICS_EVENTS_URL", null);
			listener.Close();
		}

		Assert.Equal("0.99", Amplitude(log, "IAP")["value"]);
		Assert.Equal("coins-1", Amplitude(log, "IAP")["iapId"]);
		Assert.Equal("GooglePlay", Amplitude(log, "IAP")["store"]);
		Assert.Contains("GoogleUA: event IAP / coins-1 / none = 69", log);
		Assert.Matches("GoogleUA: ecommerce \\S+ coins-1 0\\.69", log);

		List<JObject> sent;
		lock (posts)
		{
			Assert.All(posts, post => Assert.StartsWith("POST application/json ", post));
			sent = posts.Select(post => JObject.Parse(post.Substring("POST application/json ".Length))).OrderBy(post => (string)post["events"].Single()["type"]).ToList();
		}
		Assert.Equal(new[] { "appStart", "deviceInfo", "transaction" }, sent.Select(post => (string)post["events"].Single()["type"]));
		// One session: the same header on each post.
		Assert.All(sent, post => Assert.Equal(sent[0]["header"].ToString(), post["header"].ToString()));
		Assert.Equal("YOUR_UNITY_ANALYTICS_APP_ID", (string)sent[0]["header"]["appid"]);
		Assert.Equal("android", (string)sent[0]["header"]["platform"]);
		Assert.False(string.IsNullOrEmpty((string)sent[0]["header"]["userid"]));
		Assert.NotEqual(0L, (long)sent[0]["header"]["sessionid"]);
		Assert.False((bool)sent[1]["events"].Single()["rooted_jailbroken"]);
		JToken e = sent[2]["events"].Single();
		Assert.Equal(0.7f * 0.99f, (float)e["amount"], 4);
		Assert.Equal("USD", (string)e["currency"]);
		Assert.False(string.IsNullOrEmpty((string)e["transactionid"]));

		// The SDK's coroutine handler, stopped and started again before its wrapper's next step, steps its coroutine
		// once a frame, not twice.
		int steps = 0;
		IEnumerator Count() { while (true) { steps++; yield return null; } }
		CoroutineHandler handler = new CoroutineHandler(Count(), new GameObject("host").AddComponent<EmptyBehaviour>());
		handler.Start();
		EngineHost.RunFrames(3);
		handler.Stop();
		handler.Start();
		steps = 0;
		EngineHost.RunFrames(10);
		Assert.InRange(steps, 9, 10);
	}

	// Job: the game is recorded from the start of play, paused while the game is paused and stopped at game over; the
	// game-over screen shows the recording's thumbnail, and the thumbnail (the video button) plays it back with the
	// challenge's title and score.
	[Fact]
	public void Everyplay_PlayIsRecordedAndReplayedAtGameOver()
	{
		TestGame.Boot();
		WithEveryCarCollected(() => {
			string log = Logged(() => PlayToGameOver(ChallengeMaster.GetChallengeById("w0-1"), () => {
				Assert.Contains("Everyplay: recording paused", Logged(() => Click(GameObject.Find("hud").transform.Find("panel/button pause").gameObject)));
				Assert.Contains("Everyplay: recording resumed", Logged(() => Click(GameObject.Find("pause").transform.Find("panel/button resume").gameObject)));
				// The cars crash; an insurance offer is declined.
				Assert.True(Until(() => {
					if (Dialog("insurance") != null && Dialog("insurance").transform.Find("button no").gameObject.activeInHierarchy)
						Click(Dialog("insurance").transform.Find("button no").gameObject);
					return SceneGameManager.i.state == SceneGameManager.STATE_GAMEOVER_UI;
				}, 90));
			}));
			Assert.Contains("Everyplay: recording stopped", log);
			GameOverUIManager over = UnityEngine.Object.FindObjectOfType<GameOverUIManager>();
			Assert.True(Until(() => over.thumbnailObject.activeInHierarchy, 4));
			Assert.NotNull(over.thumbnailTexture.mainTexture);
			Assert.Contains("Everyplay: playing the last recording, title World 1 - Level 1, score " + (int)PlayerData.i.currentSaveScore, Logged(() => Click(over.thumbnailObject)));
		});
	}

	// Job: each interstitial network answers with its own events, so AdController's callback returns for every
	// request, whichever network it picked.
	[Fact]
	public void Ads_EachNetworkAnswersTheInterstitialRequest()
	{
		TestGame.Boot();
		// Lets the launch interstitial, if the player has earned one, come and go first.
		EngineHost.RunSeconds(2);
		HashSet<string> answeredBy = new HashSet<string>();
		for (int n = 0; n < 20 && answeredBy.Count < 2; n++)
		{
			List<AdCompletionCode> answers = new List<AdCompletionCode>();
			string log = Logged(() => {
				AdController.ShowInterstitial((code, location) => answers.Add(code), 0, "test");
				EngineHost.RunFrames(5);
			});
			Assert.Equal(new[] { AdCompletionCode.SUCCESS }, answers);
			answeredBy.Add(log.Contains("Chartboost: showInterstitial") ? "Chartboost" : "RevMob");
		}
		Assert.Equal(2, answeredBy.Count);
	}

	// Job: after a loss (an Assassin target escapes) the game-over screen asks for an interstitial, at most once every
	// TIME_BETWEEN_AD_ON_GAME_OVER seconds of real time; the more-games button shows and opens a network's page. The
	// first loss is a lost milestone.
	[Fact]
	public void Ads_GameOverInterstitialAfterALossAtMostEveryNineMinutes()
	{
		TestGame.Boot();
		EngineHost.RunSeconds(2);
		Challenge assassin = ChallengeMaster.GetChallengeById("w1-3");
		WithEveryCarCollected(() => {
			// The player leaves the game paused for longer than the interval: only real time runs.
			float frame = EngineHost.frameTime;
			Time.timeScale = 0f;
			EngineHost.frameTime = AppSettings.TIME_BETWEEN_AD_ON_GAME_OVER + 1f;
			EngineHost.Frame();
			EngineHost.frameTime = frame;
			Time.timeScale = 1f;

			assassin.mpd.starsEarned = 0;
			PlayerData.i.GetStat(StatType.CHALLENGES_FAILED).SetTotal(0);
			string first = Logged(() => { PlayToGameOver(assassin); EngineHost.RunSeconds(3); });
			Assert.Equal(0, assassin.mpd.starsEarned);
			Assert.Equal("1", Amplitude(first, "Challenge - Lost Milestones")["failed"]);
			Assert.Contains("[ads] Request for interstitial received", first);
			Assert.Contains("[ads] Interstitial request completed with code SUCCESS", first);
			GameObject moreGames = UnityEngine.Object.FindObjectOfType<GameOverUIManager>().btnMoreGames;
			Assert.True(moreGames.activeInHierarchy);
			Assert.Matches("Chartboost: showMoreApps|RevMob: OpenAdLink", Logged(() => Click(moreGames)));

			string second = Logged(() => { PlayToGameOver(assassin); EngineHost.RunSeconds(3); });
			Assert.Contains("GoogleUA: screen w1-3", second);
			Assert.DoesNotContain("[ads] Request for interstitial received", second);
		});
	}

	// Job: a win at the completed-challenge count of the first prompt asks to rate; "no" turns to the second step,
	// whose "yes" composes the feedback e-mail; at the second prompt's count "yes" opens the store review. Each answer
	// marks the player as having rated, reaches Google UA, and lets the game-over screen go on. The win itself
	// reaches the providers as a challenge result and completed and coins-earned milestones.
	[Fact]
	public void RateMyApp_AfterAWinAsksToRateThenToComment()
	{
		TestGame.Boot();
		Challenge assassin = ChallengeMaster.GetChallengeById("w1-3");
		WithEveryCarCollected(() => {
			PlayerData.i.hasRated = false;
			PlayerData.i.askedToRateFirstTime = false;
			PlayerData.i.askedToRateSecondTime = false;
			PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).SetTotal(Globals.Data.rateWinCohortBFirstTrigger - 1);
			PlayerData.i.GetStat(StatType.CASH_EARNED).SetTotal(999);
			UILabel title = null;
			string log = Logged(() => {
				WinAssassin(assassin);
				Assert.True(Until(() => Dialog("rate my app") != null, 6));
				title = Dialog("rate my app").GetComponent<RateMyAppDialog>().title;
				Assert.Equal(I2.Loc.ScriptLocalization.RateMyApp_Part1_Title, title.text);
				Click(Dialog("rate my app").transform.Find("button no").gameObject);
				EngineHost.RunSeconds(1);
				Assert.Equal(I2.Loc.ScriptLocalization.RateMyApp_Part2_Title, title.text);
				Click(Dialog("rate my app").transform.Find("button yes").gameObject);
				EngineHost.RunSeconds(1);
			});
			Assert.Contains("WP8Goodies: ComposeEmail to " + I2.Loc.ScriptLocalization.RateMyApp_Email_To, log);
			Assert.DoesNotContain("ReviewAppInMarket", log);
			Assert.True(PlayerData.i.hasRated);
			Assert.Contains("GoogleUA: event AskedToRate / WinGameOver / Email = 1", log);
			Assert.True(UnityEngine.Object.FindObjectOfType<GameOverUIManager>().gameOverPanel.activeInHierarchy);
			Assert.Equal("w1-3", Amplitude(log, "Challenge-Result")["levelId"]);
			Assert.Contains("GoogleUA: screen w1-3", log);
			Assert.Equal(AnalyticsComponent.GetChallengesFailedGroup(), Amplitude(log, "Challenge - Completed Milestones - 020")["failed"]);
			Assert.Equal("1000", Amplitude(log, "Coins Eearned Milestone")["coins earned"]);

			PlayerData.i.hasRated = false;
			PlayerData.i.GetStat(StatType.CHALLENGES_COMPLETED).SetTotal(Globals.Data.rateWinCohortBSecondTrigger - 1);
			log = Logged(() => {
				WinAssassin(assassin);
				Assert.True(Until(() => Dialog("rate my app") != null, 6));
				Click(Dialog("rate my app").transform.Find("button yes").gameObject);
				EngineHost.RunSeconds(1);
			});
			Assert.Contains("WP8Goodies: ReviewAppInMarket", log);
			Assert.True(PlayerData.i.hasRated);
			Assert.Contains("GoogleUA: event AskedToRate / WinGameOver / Rate = 1", log);
			Assert.True(UnityEngine.Object.FindObjectOfType<GameOverUIManager>().gameOverPanel.activeInHierarchy);
		});
	}

	// Job: an endless game's score goes to the leaderboards only on the Amazon store; with the Google Play store no
	// leaderboard is attached and nothing is posted, while the result still reaches Google UA.
	[Fact]
	public void Leaderboards_EndlessScoreIsNotPostedOnGooglePlay()
	{
		TestGame.Boot();
		ItemMaster.GetItemById("insurance-certificate").pd.SetQuantity(0);
		string log = null;
		WithEveryCarCollected(() => log = Logged(() => {
			SceneTransitions.StartUnlimitedGame(LevelData.Level.Freeway);
			Assert.True(Until(() => Application.loadedLevelName == "Play" && SceneGameManager.i != null && SceneGameManager.i.state == 0, 20));
			// Stops each car that reaches the middle of the crossing, until one of the other road runs into it; declines
			// the insurance pack offered after the crash.
			HashSet<Car> stopped = new HashSet<Car>();
			Assert.True(Until(() => {
				Car car = SceneGameManager.activeCars.FirstOrDefault(c => !c.crashed && c.transform.position.magnitude < 0.7f && !stopped.Contains(c));
				if (car != null && stopped.Add(car))
					Tap(car);
				if (Dialog("insurance") != null && Dialog("insurance").transform.Find("button no").gameObject.activeInHierarchy)
					Click(Dialog("insurance").transform.Find("button no").gameObject);
				return SceneGameManager.i.state == SceneGameManager.STATE_GAMEOVER_UI;
			}, 60));
			Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<GameOverUIManager>().btnMenu.activeInHierarchy, 10));
			EngineHost.RunSeconds(1);
		}));
		Assert.Equal(Mode.Infinite, GameSetup.playMode);
		Assert.Contains("GoogleUA: screen " + GameSetup.chal.data.challengeId, log);
		Assert.DoesNotContain("GameCircle:", log);
		Assert.Null(UnityEngine.Object.FindObjectOfType<AmazonLeaderboards>());
	}
}
