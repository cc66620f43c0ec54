/*
 * Turns in-game events into collectible coin pickups and keeps a label showing the earned-cash
 * stat. Static event methods pick a coin count and value and hand them to coroutines on the single
 * live instance. Those coroutines draw coins from the object pool one at a time. The on-screen
 * total comes from the CASH_EARNED stat listener, not from the coins spawned here.
 */
using UnityEngine;
using System.Collections;

public class InGameCashManager : MonoBehaviour
{
	private const float UPDATE_DELAY = 0.1f;
	private const float POP_DELAY = 0.1f;

	/// <summary>
	/// Set in Awake. The static methods run their coroutines through this instance, so it must
	/// exist before any of them is called.
	/// </summary>
	private static InGameCashManager ins;

	private UILabel labelCash;
	private int targetCash = 0;
	private int currentCash = 0;

	private static Vector3 temp;
	/// <summary>
	/// Reset to 1 in each Start. Every static method uses it as the value of each spawned coin.
	/// </summary>
	private static int cashMultiplier = 1;

	void Awake()
	{
		ins = this;
	}

	void Start()
	{
		labelCash = gameObject.GetComponent<UILabel>();
		labelCash.text = "0";

		// Registered here and removed in OnDestroy, so it only holds while this object is alive.
		PlayerData.i.GetStat(StatType.CASH_EARNED).addListener(OnCashChanged);

		// Check for multipliers
		cashMultiplier = 1;
		Item item = ItemMaster.COIN_DUPLICATOR;
		if(item != null && item.owned)
		{
			cashMultiplier = 2;
		}
	}

	public void OnCashChanged( float current, float total )
	{
		// Casts the float to an int. The label picks up the change on the next Update rather than
		// inside the stat callback.
		targetCash = (int)current;
	}

	void OnDestroy()
	{
		PlayerData.i.GetStat(StatType.CASH_EARNED).removeListener(OnCashChanged);
	}

	void Update()
	{
		// Rewrites the label text only when the value has changed, not on every frame.
		if(targetCash != currentCash) {
			currentCash = targetCash;
			labelCash.text = "" + currentCash;
		}
	}

	// Static API
	// Use this class as a single point for earning cash in game
	public static void OnCarSaved(Car car)
	{
		int cash = 0;
		if(GameSetup.playMode == GameSetup.GameMode.NORMAL) {
			cash = Globals.Data.moneyPerSave;
		} else {
			cash = Globals.Data.moneyPerSave_Unlimited;
		}

		// The cash amount sets the number of coins, not their value. For example, 3 with the
		// duplicator owned gives 3 coins worth 2 each, 6 in all.
		CoinStream(car.transform.position, 0, cash, 1 * cashMultiplier);
	}

	public static void OnCarExplosion(Car car)
	{
		if( car.type == "v-bank" ) {
			// Bank trucks start CoinExplosion directly, without the activeInHierarchy check that
			// CoinStream makes.
			ins.StartCoroutine(CoinExplosion(car.transform.position, 2, ((BankTruck)car).GetCoinsPerExplosion(), 1 * cashMultiplier));
		} else {
			CoinStream(car.transform.position, 0, Globals.Data.moneyPerExplosion_Normal, 1 * cashMultiplier);
		}
	}

	public static void OnCarExplosionAssassinTarget(Car car)
	{
		CoinStream(car.transform.position, 0, Globals.Data.moneyPerExplosion_AssassinTarget, 1 * cashMultiplier);
	}

	public static void OnSavingStreak(Vector3 position, int level)
	{
		// The level scales the coin count linearly. A range of 0.6 scatters each coin up to 0.6
		// from the position on x and y.
		CoinStream(position, 0.6f, Globals.Data.moneyPerSavingStreakLevel * level, 1 * cashMultiplier);
	}

	public static void OnChainReaction(Vector3 position, int level)
	{
		CoinStream(position, 0.6f, Globals.Data.moneyPerChainReactionLevel * level, 1 * cashMultiplier);
	}

	public static void OnBonusBarFull(Vector3 position)
	{
		CoinStream(position, 0, Globals.Data.moneyPerBonus, 1 * cashMultiplier);
	}

    public static void OnCloseCall(Vector3 location)
    {
        CoinStream(location, 0.6f, Globals.Data.moneyPerCloseCall, 1 * cashMultiplier);
    }

    public static int ApplyCashChallengeCompletionBonus(int starsEarned)
    {
		// bonus has been retired

		return 0;
    }

	public static void DropBankTruckCoin(Vector3 position, int nbCoins )
	{
		for( int i=0; i<nbCoins; ++i )
		{
			CreateCoin(1 * cashMultiplier, position, 0.5f);
		}
	}

	public static void ApplyBankTruckInteraction( int cash )
	{

	}
	
	// Private API
	private static void CreateCoin(int value, Vector3 start, float animTime=0.5f)
	{
		GameObject coin = ObjectPool.instance.GetObjectForType("prefabCoinPickup", false);

		CoinPickup script = coin.GetComponent<CoinPickup>();
		script.Init(value, start, animTime);
	}

	private static void CoinStream(Vector3 position, float range, int coinsToPop, int valuePerCoin)
	{
		// StartCoroutine needs an active GameObject, so when the object is inactive the event is
		// dropped and no coins spawn.
		if( ins.gameObject.activeInHierarchy ) {
			ins.StartCoroutine(_CoinStream(position, range, coinsToPop, valuePerCoin));
		}
	}	

	private static IEnumerator _CoinStream(Vector3 position, float range, int coinsToPop, int valuePerCoin)
	{
		// Spawns one coin, then waits POP_DELAY. Five coins appear at about 0, 0.1, 0.2, 0.3 and
		// 0.4 seconds.
		while(coinsToPop > 0) 
		{
			coinsToPop--;
			CreateCoin(valuePerCoin, position + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0), 0.5f);
			yield return new WaitForSeconds(POP_DELAY);
		}
	}

	private static IEnumerator CoinExplosion(Vector3 start, float range, int coinsToPop, int valuePerCoin)
	{
		while( coinsToPop > 0 ) 
		{
			coinsToPop--;

			GameObject coinGO = ObjectPool.instance.GetObjectForType("prefabCoinPickup", false);
			float angle = Random.Range(0, 360);
			// The integer angle goes into Cos and Sin, giving a unit direction. Each coin then
			// animates from start to a point range units away.
			temp.x = Mathf.Cos(angle);
			temp.y = Mathf.Sin(angle);
			temp.z = 0;

			CoinPickup coin = coinGO.GetComponent<CoinPickup>();
			coin.Init(valuePerCoin, start, start + (temp * range), 0.5f);

			yield return new WaitForSeconds(0.02f);
		}
	}
}
