/*
 * Keeps a label showing the player's cash. It shows the current amount on Start, rewrites the
 * label whenever the cash listener fires, and unsubscribes when destroyed.
 */
using UnityEngine;

public class CoinDisplayNGUI : MonoBehaviour {

	private UILabel labelCoins;

	// Use this for initialization
	void Start () {
		ItemMaster.cashData.AddListener(OnCashChange);
		labelCoins = GetComponent<UILabel>();
		UpdateCoins( PlayerData.i.currentCash );
	}

	public void OnCashChange (int quantity) {
		UpdateCoins (quantity);
	}

	void OnDestroy() {
		ItemMaster.cashData.RemoveListener(OnCashChange);
	}

	void UpdateCoins( int amount ) {
		labelCoins.text = amount.ToString ();
	}
	
}
