/*
 * Keeps a label showing the player's star total. It starts from the stored starsEarned value and
 * then uses the total reported by each change of the STARS_COLLECTED stat.
 */
using UnityEngine;

public class StarDisplay : MonoBehaviour {
	
	private UILabel labelCoins;

	// Use this for initialization
	void Start () {
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).addListener(new Stat.ChangeLister(OnCashChange));
		labelCoins = GetComponent<UILabel>();
		UpdateCoins(PlayerData.starsEarned);
	}

	public void OnCashChange(float current, float total)
	{
		// The float total is truncated, so 12.9 shows as 12.
		UpdateCoins((int)total);
	}

	void OnDestroy()
	{
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).removeListener(new Stat.ChangeLister(OnCashChange));
	}

	void UpdateCoins(int amount)
	{
		labelCoins.text = amount.ToString();
	}

}
