/*
 * Shows up to two different unlocked store items, picked at random, on two buttons along with the
 * player's cash. Returns false without activating anything when no items are unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreShowcase: MonoBehaviour {

	static StoreShowcase ins;

	public UIImageButton item1;
	public UIImageButton item2;
	public UILabel labelCash;

	void Awake () {
		ins = this;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public bool PrepareShowcase () {
		List<StoreItem> items = StoreItemMaster.GetUnlockedStoreItems();
		if (items.Count == 0) {
			return false;
		}
		gameObject.SetActive(true);
		
		StoreItem sih1 = items[Random.Range(0, items.Count)];
		
		StoreItem sih2 = null;
		if (items.Count != 1) {
			// Draws again up to 20 times for a different item. If every draw matches the first,
			// the second slot is left empty.
			int maxTries = 0;
			do {
				sih2 = items[Random.Range(0, items.Count)];
				maxTries++;
			} while (sih1 == sih2 && maxTries < 20);

			if (sih1 == sih2) {
				sih2 = null;
			}
		}

		AssignStoreItem(item1, sih1);
		AssignStoreItem(item2, sih2);
		labelCash.text = PlayerData.i.currentCash.ToString() + "$";
		return true;
	}

	void AssignStoreItem (UIImageButton button, StoreItem item) {
		// A null item hides its button.
		if (item == null) {
			button.gameObject.SetActive(false);
			return;
		}
	}
}
