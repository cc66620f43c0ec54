/*
 * Builds a test store list: Start creates one row per entry from the listItem prefab, hands it a
 * label, price and handler, parents it here and has the UITable lay the rows out. The handlers
 * change shared game state directly through PlayerData, ChallengeMaster and ItemMaster, and none
 * of them reads the price, which is only shown on the row.
 */
using UnityEngine;
using System.Collections.Generic;
public class IAPStoreBuilder : MonoBehaviour 
{
	public GameObject listItem;
	public UIDraggableCamera draggableCamera;
	
	void Start ()
	{		 
		AddStoreItem(OnMenuToggle, 0.99f, "Switch Menu Style", string.Empty);
		
		AddStoreItem(OnBuy10000Coins, 0.99f, "Coins", "Lots o coins");
		AddStoreItem(OnLetMePass, 0.99f, "Let me pass", "Unlock next challenge");
		AddStoreItem(OnBuyResetStars, 0.99f, "Reset Player Data", "stars, cash, items, unlocked");
		AddStoreItem(OnBuyReset, 0.99f, "Reset ALL", "MUST CLOSE AND RESTART THE GAME");
		
		// Runs once after every row is parented, so the table positions all of them together.
		GetComponent<UITable>().Reposition();
	}
	
	void AddStoreItem(StoreItemClickDelegate onClick, float cost, string name, string description)
	{
		// Fields are set right after instantiation, before the new row's own Start copies them
		// into its labels.
		IAPStoreItem item = (Instantiate(listItem) as GameObject).GetComponent<IAPStoreItem>();
		item.cost = cost;
		item.itemName = name;
		item.description = description;		
		item.onClick = onClick;
		// Giving each row the shared draggable camera lets a drag that starts on a row scroll the
		// list.
		item.GetComponent<UIDragCamera>().draggableCamera = draggableCamera;
		item.transform.parent = transform;
	}

	
	void Update () 
	{
		
	}
	
	public void OnBookie()
	{
		
	}
	public void OnMenuToggle()
	{
		// Any value other than Single switches to Single, so repeated calls alternate between the
		// two.
		if (Globals.menuType == MenuType.Single)
		{
			Globals.menuType = MenuType.Split;
		}
		else
		{
			Globals.menuType = MenuType.Single;
		}
	}
	
	public void OnBuy5Stars()
	{
		PlayerData.i.incStat(StatType.STARS_COLLECTED, 5f);
		PlayerData.i.Save();
	}
	
	public void OnBuy20Stars()
	{
		PlayerData.i.incStat(StatType.STARS_COLLECTED, 20f);
		PlayerData.i.Save();

		ItemMaster.CheckForUnlocks();
		RestAreaManager.i.UpdateStoreItems();
	}
	
	public void OnLetMePass()
	{
		// Forces open only the first locked challenge in the global order, and the break stops
		// after that one.
		foreach (Challenge c in ChallengeMaster.allChallenges)
		{
			if (!c.IsUnlocked())
			{
				c.mpd.forceUnlocked = true;
				break;
			}
		}
		// The challenge tiles are refreshed only when the Menu2 scene is loaded.
		if (Application.loadedLevelName == "Menu2")
		{
			ChallengeTilesLoader.UpdatePanel();
		}	
	}
	
	public void OnBuy10000Coins()
	{
		PlayerData.i.AddCash(10000, true);
	}
	
	public void OnLevel1_10()
	{
		StarLevel(1, 10);	
	}
	
	public void OnLevel11_20()
	{
		StarLevel(11, 20);	
	}
	
	public void OnLevel21_30()
	{
		StarLevel(21, 30);	
	}
	
	public void OnLevel31_40()
	{
		StarLevel(31, 40);	
	}
	
	public void OnLevel41_50()
	{
		StarLevel(41, 50);	
	}
	
	public void OnLevel51_60()
	{
		StarLevel(51, 60);	
	}
	
	private void StarLevel(int a, int b)
	{
		
	}
	
	
	public void OnBuyReset()
	{
		PlayerData.i.Reset();
		
	}
	
	public void OnBuyResetStars()
	{      
        // Clears stars, cash, challenge progress and unlockables, re-runs the unlock checks, then
        // reopens the first challenge of worlds 0 and 1 before saving, in the same order as
        // VirtualStoreBuilder.ResetPlayerData.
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
        ItemMaster.CheckForUnlocks();
		Debug.Log(ItemMaster.GetItemById("controls").pd.tutorialShown);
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
}
