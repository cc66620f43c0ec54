/*
 * Builds the in-game coin store: Start walks StoreItemMaster.storeItems, inserting a header row
 * whenever the category changes and one VirtualStoreItem row per store item, each kept in items. A
 * row click reaches OnClick(StoreItem), which checks unlock state, ownership and cash, dispatches
 * on the item id, and finally redraws every row through UpdateList.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualStoreBuilder : MonoBehaviour, IUpadatableList
{
	public GameObject listItem;
	public GameObject prefabHeader;
    public UIDraggableCamera draggableCamera;
	
	public List<VirtualStoreItem> items;
	
    static int[] cashSpentMilestones = { 1000,10000, 30000,50000, 100000,1000000 };    
	
	void Start ()
	{
		items = new List<VirtualStoreItem>();

        string lastCat = string.Empty;
        int i = 0;
        foreach (StoreItem item in StoreItemMaster.storeItems)
        {
            // A header is added only when the category differs from the previous item's, so a
            // category split across non-adjacent items gets more than one header.
            if (item.data.category != lastCat)
            {
                GameObject h = Instantiate(prefabHeader) as GameObject;
                h.transform.Find("name").GetComponent<UILabel>().text = item.data.category;
                h.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
                // Setting transform.parent keeps the world scale, so the local scale is saved
                // first and restored to keep the prefab's own scale under this parent.
                Vector3 scale = h.transform.localScale;
                h.transform.parent = transform;
                h.transform.localScale = scale;
                // One counter names headers and rows alike, giving each child a distinct name in
                // creation order: item 0, item 1 and so on.
                h.name = "item " + (i++);
                lastCat = item.data.category;
            }
            AddItem(item, "item "+(i++));
        }
		GetComponent<UITable>().Reposition();
	}
	
	void AddItem(StoreItem u, string name)
	{
		VirtualStoreItem item = (Instantiate(listItem) as GameObject).GetComponent<VirtualStoreItem>();
		item.transform.position = Vector3.zero;
		item.gameObject.SetLayerRecursively(gameObject.layer);
		item.item = u;
		// Because the field's delegate type takes a StoreItem, this binds the OnClick(StoreItem)
		// overload, not the parameterless one.
		item.onClick = OnClick;
		item.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
		Vector3 scale = item.transform.localScale;
		item.transform.parent = transform;
		item.transform.localScale = scale;
		items.Add(item);
		item.name = name;
	}
	
	void OnClick()
	{
		
	}
	
	void UpdateItems()
	{
		
	}
	
	void OnClick(StoreItem item)
	{
		Debug.Log("purchasing "+item.data.name);
		// Locked items and owned non-consumables only play the error sound; everything else plays
		// the button sound and then needs enough cash.
		if(item.unlocked)
		{
			if(item.owned && !item.data.consumable)
			{
				Debug.Log("You already own this upgrade");
				SolvaRaAudioManager.PlayBadSelected();
			}
			else
			{
				SolvaRaAudioManager.PlayButton();
				if(PlayerData.i.currentCash >= item.data.price)
				{
                    // Of the branches below, only unlock-challenge and the default purchase branch
                    // subtract the price.
                    if (item.id == "reset-data")
                    {
                        ResetPlayerData();                        
					    SolvaRaAudioManager.PlayBestScroreBeaten();
                    }
                    else if (item.id == "update-data")
                    {
						Debug.Log("Updating data");
						StartCoroutine(ServerDataManager.UpdateGameData());
					    SolvaRaAudioManager.PlayBestScroreBeaten();
                    }
                    else if (item.id.StartsWith("unlock-challenge"))
                    {
                        PlayerData.i.SubstractCash(item.data.price, true);
                        UnlockNextChallenge(item.id);
					    SolvaRaAudioManager.PlayBestScroreBeaten();
                    }
                    else if (item.id == "get-money")
                    {
                        GetCoins();
					    SolvaRaAudioManager.PlayBestScroreBeaten();
                    }
                    else
                    {						
                        item.AddToPlayer();
						// Spending is read before and after the cash is subtracted, so a milestone
						// crossed by this purchase can be detected.
						int cashSpentBefore = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;
                        PlayerData.i.SubstractCash(item.data.price, true);

					    SolvaRaAudioManager.PlayBestScroreBeaten();

						PlayerData.i.virtualItemsPurchased ++;
						
						AnalyticsComponent.VirtualItemPurchased(item);
						
						int cashSpentAfter = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;                        
						// see if we reached a milestone of money spent
                        for (int i = 0; i < cashSpentMilestones.Length; ++i)
                        {
							// Reports only the lowest milestone crossed: spending going from 9500
							// to 10500 reports 10000, while going from 500 to 12000 reports 1000
							// and stops.
							if (cashSpentBefore < cashSpentMilestones[i] && cashSpentAfter >= cashSpentMilestones[i])
							{
								AnalyticsComponent.CoinsSpentMilestone(cashSpentMilestones[i]);
								break;
							}
						}
                    }
				}
				else
				{
					DialogHelper.ShowDialog("rest area", "Sorry, but you don't have enough coins", DialogType.ALERT, OnNotEnoughCoinsDialog);
					Debug.Log("Not enough money to pay for that stuff");
				}
			}
		}
		else
		{
			SolvaRaAudioManager.PlayBadSelected();
			Debug.Log("item not unlocked");
		}
		// Runs after every outcome, failures included, so every row is redrawn from the current
		// state.
		UpdateList();
	}
	
	void OnNotEnoughCoinsDialog(DialogResponse response){}
	
	public void ResetPlayerData()
	{
		PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(0f);
		ItemMaster.GetItemById("cash").pd.SetQuantity(0);
		
		foreach (Challenge c in ChallengeMaster.allChallenges)
		{
			c.mpd.starsEarned = 0;
			c.mpd.forceUnlocked = false;
			c.mpd.bestScore = 0;
			c.mpd.nbTimesPlayed = 0;
		}
		
		foreach (Item item in ItemMaster.dicUnlockables.Values)
		{
			item.pd.SetQuantity(0);
			item.pd.unlocked = false;
			item.pd.tutorialShown = false;
		}

        // Unlock rules are re-evaluated only after all progress is cleared; then the first
        // challenge of worlds 0 and 1 is reopened, skipping a world with no challenges.
        ItemMaster.CheckForUnlocks();
		RestAreaManager.i.UpdateStoreItems();

        for (int i = 0; i < 2; ++i)
        {
            List<Challenge> world = ChallengeMaster.GetChallengesByWorld(i);
            if (world.Count > 0)
            {
                world[0].mpd.forceUnlocked = true;
            }
        }

		PlayerData.i.Save();
	}
	
	public void UnlockNextChallenge(string itemId)
	{
        int worldId = -1;
        // The last two characters give the world: a suffix of 01 gives world 1, and TryParse
        // writes 0 when the suffix is not a number.
        int.TryParse(itemId.Substring(itemId.Length - 2), out worldId);

        List<Challenge> cs = ChallengeMaster.GetChallengesByWorld(worldId);
        if (cs != null)
        {
            // Forces open only the first locked challenge of that world, then re-runs the unlock
            // checks for it.
            foreach (Challenge c in cs)
            {
                if (!c.IsUnlocked())
                {
                    c.mpd.forceUnlocked = true;
                    ItemMaster.CheckForUnlocks();
                    ItemMaster.CheckUnlockAtLevelStart(c);

                    break;
                }
            }
            if (Application.loadedLevelName == "Menu2")
            {
                ChallengeTilesLoader.UpdatePanel();
            }
        }
    }

    public void GetCoins()
    {
        PlayerData.i.AddCash(5000, true);
    }

    public void UpdateList()
    {
        foreach (VirtualStoreItem vsi in items)
            vsi.UpdateItem();
    }
}
