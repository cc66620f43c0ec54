// Stand-in for Unibill's Unibiller facade. It answers unpaid: the catalogue loads from the game's "unibillInventory"
// resource, every purchase fails on the next frame, restore restores nothing. Only a test's own call may set
// answerPaidForTests, which makes purchases of catalogue items complete instead.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Unibiller
{
	public static bool answerPaidForTests;

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;

	public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];

	static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

	public static void Initialise()
	{
		Debug.Log("Unibiller: Initialise");
		TextAsset inventory = Resources.Load("unibillInventory") as TextAsset;
		UnibillState state = UnibillState.CRITICAL_ERROR;
		if (inventory != null)
		{
			try
			{
				List<PurchasableItem> items = new List<PurchasableItem>();
				using (JsonDocument doc = JsonDocument.Parse(inventory.text))
				{
					foreach (JsonElement e in doc.RootElement.EnumerateArray())
						items.Add(new PurchasableItem(Read(e, "id"), Read(e, "name") ?? Read(e, "title"), Read(e, "title"), Read(e, "description"), Read(e, "price")));
				}
				AllPurchasableItems = items.ToArray();
				state = UnibillState.SUCCESS;
			}
			catch (Exception ex)
			{
				Debug.LogError("Unibiller: cannot read unibillInventory: " + ex.Message);
			}
		}
		Debug.Log("Unibiller: ready " + state + ", " + AllPurchasableItems.Length + " items");
		// onBillerReady fires inside this call in this stub, whereas with a real store Unibill
		// reports readiness later, once the store has answered.
		if (onBillerReady != null)
			onBillerReady(state);
	}

	static string Read(JsonElement e, string name)
	{
		JsonElement v;
		return e.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
	}

	public static void initiatePurchase(string id)
	{
		Debug.Log("Unibiller: initiatePurchase " + id);
		PurchasableItem item = Array.Find(AllPurchasableItems, i => i.Id == id);
		bool paid = answerPaidForTests && item != null;
		if (item == null)
			item = new PurchasableItem(id, id, id, string.Empty, string.Empty);
		NextFrame.Run(() => {
			if (paid)
			{
				purchaseCounts[id] = GetPurchaseCount(item) + 1;
				if (onPurchaseComplete != null)
					onPurchaseComplete(item);
			}
			else
			{
				Debug.Log("Unibiller: purchase failed " + id);
				if (onPurchaseFailed != null)
					onPurchaseFailed(item);
			}
		});
	}

	public static void restoreTransactions()
	{
		Debug.Log("Unibiller: restoreTransactions (nothing to restore)");
		// The restore is reported before this call returns in this stub, whereas a real store
		// answers restoreTransactions later.
		if (onTransactionsRestored != null)
			onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		int count;
		return purchaseCounts.TryGetValue(item.Id, out count) ? count : 0;
	}

	public static void clearTransactions()
	{
		Debug.Log("Unibiller: clearTransactions");
		purchaseCounts.Clear();
	}
}
