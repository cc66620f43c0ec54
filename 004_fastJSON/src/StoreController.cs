/*
 * Drives the store screen: it opens the requested tab, sends clicks from list rows to virtual-coin
 * purchases or real-money IAPs, and refreshes the visible tab afterwards. Virtual purchases check
 * the unlock state, ownership and cash, and handle a set of special item ids. Other virtual items
 * are granted, their price is deducted and any crossed spending milestone is reported. IAP
 * purchases go through GameStore_Controller, whose success and failure callbacks queue a dialog
 * that LateUpdate shows. Back saves player data and destroys the screen.
 */
using UnityEngine;
using I2.Loc;
using System.Collections.Generic;

public class StoreController : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the latest instance; tabs and list rows reach the controller through it.
    /// </summary>
    public static StoreController i;
    private const string OFFERWALL_ADCOLONY_ZONE = "Offer Wall Video";

    bool firstTabLoaded = false;

    public SpriteText textVersion;
    public StoreListTab[] tabs;
    /// <summary>
    /// Static, so other code can choose the tab before the store loads; it holds a storeListId, and
    /// a negative value opens no tab.
    /// </summary>
    public static int tabToLoad = 0;

    private StoreListTab activeTab;
    /// <summary>
    /// Dialog count recorded in Start, so Escape only dismisses dialogs opened after the store
    /// appeared and otherwise goes back.
    /// </summary>
    int nbVisibleDialogsAtStart = 0;

    /// <summary>
    /// Pending dialog set by CacheDialog and shown by LateUpdate; the flag, not the name, decides
    /// whether one is pending.
    /// </summary>
    private string cachedDialogName = null;
    private string[] cachedDialogText;
    private bool cachedDialog = false;

    /// <summary>
    /// Ascending coin totals; OnClick reports the first one that a purchase crosses.
    /// </summary>
    static int[] cashSpentMilestones = new int[]{1000, 10000, 30000, 50000, 100000, 1000000};

    void Awake() {
        i = this;
    }

	void Start () {
        nbVisibleDialogsAtStart = DialogManager.VisibleDialogCount();
        SceneTransitions.UnblockInput();
        PlayerData.i.incStat(StatType.STORE_VISIT, 1);
        AnalyticsComponent.StoreVisit();
	}

    void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            if(DialogManager.VisibleDialogCount()>nbVisibleDialogsAtStart) {
                DialogManager.DismissDialog();
            } else {
                OnButtonBack();
            }
        }

        // Deferred to the first Update, so it runs after Start has been called on the components
        // active at load; the flag limits it to one call.
        if(!firstTabLoaded) {
            firstTabLoaded = true;
            if(tabToLoad>=0) {
                ActivateTab(tabToLoad);
            }
        }
    }

	public void OnButtonBack() {
        SolvaRaAudioManager.PlayButton();
        GoBack();
    }

    public void WatchVideo_Ask() {
        // Does nothing when no video ad is available; otherwise a YES answer leads to
        // WatchVideo_ShowVideo.
        if(AdController.IsVideoAdAvailable()) {
            int coins = Globals.Data.coinsForVideo;
            DialogHelper.ShowDialog("rest area", new string[]{StringExtensions.Format(ScriptLocalization.WatchVideo_Ask_Message, coins), string.Empty, ScriptLocalization.WatchVideo_Ask_Yes, ScriptLocalization.Dialog_ButtonNo}, DialogType.YESNO, R => {
                if(R==DialogResponse.YES) {
                    WatchVideo_ShowVideo();
                }
            }, false, -1, true);
        }
    }

    public void WatchVideo_ShowVideo() {
        AnalyticsComponent.Monetization("watch-video", Globals.Data.coinsForVideo);
        AdController.ShowVideoAd(new AdCompletionDelegate(WatchVideo_Completed));
    }

    public static void WatchVideo_Completed(AdCompletionCode code, string adLocation) {
        // Unity's integer Random.Range excludes the upper bound, so with coinsForVideo at 500 the
        // reward is 300 to 699. It is rolled before the result code is checked but used only on
        // success.
        int amount = Random.Range(Globals.Data.coinsForVideo-200, Globals.Data.coinsForVideo+200);
        Debug.Log("+++++++++++++++++++++++++++++++++++++++ Video completed");
        // Nothing to show or an incomplete view gives an alert and no coins; every other code
        // counts as completed.
        if(code==AdCompletionCode.NOTHING_TO_SHOW || code == AdCompletionCode.INCOMPLETE) {
            DialogHelper.ShowDialog("rest area", new string[]{ScriptLocalization.WatchVideo_NoVideo, ScriptLocalization.Dialog_OK, string.Empty, string.Empty}, DialogType.ALERT, null, false, -1, true);
        } else {
            // Coins are added and the analytics event is sent only when the player dismisses the
            // reward dialog.
            DialogHelper.ShowDialog("give-coins", new string[]{amount.ToString(), ScriptLocalization.Dialog_OK, string.Empty, string.Empty}, DialogType.ALERT, R => {
                AnalyticsComponent.Monetization("watch-video-completed", Globals.Data.coinsForVideo);
                PlayerData.i.AddCash(amount, true);
                SolvaRaAudioManager.PlayCoinRegister();
            }, false, -1, true);
        }
    }

    /// <summary>
    /// Saves before tearing down the added level and destroying this object.
    /// </summary>
    private void GoBack() {
        PlayerData.i.Save();
        SceneTransitions.DismissAddedLevel();
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Matches listId against each tab's storeListId, not its index, and ignores tabs whose
    /// GameObject is inactive. If no active tab matches, all active tabs are hidden and activeTab
    /// keeps its previous value.
    /// </summary>
    public void ActivateTab(int listId) {
        foreach(var tab in tabs) {
            if(tab.gameObject.activeSelf) {
                if(tab.list.storeListId != listId) {
                    tab.Hide();
                } else {
                    tab.Show();
                    activeTab = tab;
                }
            }
        }
    }

    private void UpdateActiveTab() {
        if(activeTab!=null) activeTab.list.UpdateList();
    }

    /// <summary>
    /// Every branch ends with UpdateActiveTab, so the row shows the new state. Locked items and
    /// owned non-consumables only play the error sound. All other items, special ids included, must
    /// pass the cash check first.
    /// </summary>
    public void OnClick(StoreItem item) {
        Debug.Log("purchasing "+item.data.name);
        
        if(item.unlocked) {
            if(item.owned && !item.data.consumable) {
                Debug.Log ("You already own this upgrade");
                SolvaRaAudioManager.PlayBadSelected();
            } else {
                SolvaRaAudioManager.PlayButton();

                if(PlayerData.i.currentCash >= item.data.price) {
                    // hardcoded special items!

                    if(item.id == "reset-data") {
                        // reset-data wipes progress without deducting its price.
                        ResetPlayerData();
                        SolvaRaAudioManager.PlayCoinRegister();
                    } else if(item.id.StartsWith("unlock-challenge")) {
                        // The price is deducted before the next challenge in the world named by
                        // the id is unlocked.
                        PlayerData.i.SubstractCash(item.data.price, true);
                        UnlockNextChallenge(item.id);
                        SolvaRaAudioManager.PlayCoinRegister();
                    } else if(item.id == "get-money") {
                        // Unless AppSettings.TESTING is set, get-money, get-stars and
                        // unlock-all-cars only play the sound; none of them deducts the price.
                        if(AppSettings.TESTING) {
                            PlayerData.i.AddCash(5000, true);
                        }
                        SolvaRaAudioManager.PlayCoinRegister();
                    } else if(item.id == "get-stars") {
                        if(AppSettings.TESTING) {
                            PlayerData.i.GetStat(StatType.STARS_COLLECTED).increase(10);
                        }
                        SolvaRaAudioManager.PlayCoinRegister();
                    } else if (item.id == "unlock-all-cars") {
                        if(AppSettings.TESTING) {
                            foreach(var car in CarDefinitionMaster.allCars) {
                                if(!car.pd.collected) car.Collect();
                            }
                        }
                        SolvaRaAudioManager.PlayCoinRegister();
                        
                    } else {
                        // normal items
                        item.AddToPlayer();

                        // CASH_SPENT is read before and after the deduction to detect a crossed
                        // milestone.
                        int cashSpentBeforePurchase = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;

                        PlayerData.i.SubstractCash(item.data.price, true);
                        SolvaRaAudioManager.PlayCoinRegister();

                        PlayerData.i.virtualItemsPurchased++;
                        AnalyticsComponent.VirtualItemPurchased(item);

                        int cashSpentAfterPurchase = (int)PlayerData.i.GetStat(StatType.CASH_SPENT).totalValue;

                        // The loop stops at the first crossed milestone: going from 9500 to 10500
                        // reports 10000, while going from 500 to 12000 reports only 1000.
                        for(int i=0; i<cashSpentMilestones.Length; i++) {
                            if(cashSpentBeforePurchase<cashSpentMilestones[i] && cashSpentAfterPurchase>=cashSpentMilestones[i]) {
                                AnalyticsComponent.CoinsSpentMilestone(cashSpentMilestones[i]);
                                break;
                            }
                        }

                        // Show-room cars are refreshed only when a car item is bought while that
                        // scene is loaded.
                        if(item is StoreItem_ForCar && Application.loadedLevelName=="ShowRoom") {
                            ShowRoomManager.ins.UpdateAllCars();
                        }
                    }
                } else {
                    // Cash is short, so nothing is deducted; the answer to this dialog goes to
                    // OnNotEnoughCoinsDialog.
                    DialogHelper.ShowDialog("rest area", new string[]{ScriptLocalization.Store_NotEnoughCoins, string.Empty, ScriptLocalization.Dialog_ButtonYes, ScriptLocalization.Dialog_ButtonNo}, DialogType.YESNO, OnNotEnoughCoinsDialog, false, -1, true);
                    Debug.Log ("Not enough money to pay for that stuff");
                }
            }
        } else {
            SolvaRaAudioManager.PlayBadSelected();
        }

        UpdateActiveTab();
    }

    private void OnNotEnoughCoinsDialog(DialogResponse response) {
        Debug.Log("Not enough coins response: "+ response);
        if(response == DialogResponse.YES) {
            // 3 is a storeListId matched by ActivateTab, not an index into tabs.
            ActivateTab(3);
        }
    }

    /// <summary>
    /// Zeroes stars, cash, challenge progress, unlockables and non-consumable IAP ownership before
    /// calling CheckForUnlocks, so unlocks are recomputed from the cleared state. It then
    /// force-unlocks the first challenge of worlds 0 to 3, clears every car except those marked
    /// startsUnlocked, resets stats and user info, and saves before clearing stored transactions.
    /// </summary>
    public void ResetPlayerData() {
        PlayerData.i.GetStat(StatType.STARS_COLLECTED).SetTotal(0);
        ItemMaster.GetItemById("cash").pd.SetQuantity(0);
        
        foreach(var c in ChallengeMaster.allChallenges) {
            c.mpd.starsEarned = 0;
            c.mpd.forceUnlocked = false;
            c.mpd.bestScore = 0;
            c.mpd.nbTimesPlayed = 0;
        }
        foreach(var item in ItemMaster.dicUnlockables.Values) {
            item.pd.SetQuantity(0);
            item.pd.unlocked = false;
            item.pd.tutorialShown = false;
        }
        foreach(var iap in IAPItemMaster.iapItems) {
            if(iap.owned && !iap.data.consumable) {
                iap.ipd.owned = false;
            }
        }

        ItemMaster.CheckForUnlocks();

        // Forced after CheckForUnlocks; worlds with no challenges are skipped.
        for(int i=0; i<4; i++) {
            List<Challenge> chs = ChallengeMaster.GetChallengesByWorld(i);
            if(chs.Count>0) {
                chs[0].mpd.forceUnlocked = true;
            }
        }

        foreach(CarDefinition car in CarDefinitionMaster.allCars) {
            car.pd.collected = false;
            car.pd.collectedSequence = 0;
            car.pd.showroomStallNumber = 0;
            car.pd.tutorialShown = false;
            // Collect runs after the fields above are cleared, so starting cars are collected
            // again from a clean record.
            if(car.data.startsUnlocked) car.Collect();
        }

        PlayerData.i.ResetStats();
        PlayerData.i.ResetUserInfo();
        PlayerData.i.ratedForCoins = false;
        PlayerData.i.Save();
        Unibiller.clearTransactions();
    }

    public void UnlockNextChallenge(string itemId) {
        int world = -1;
        // The world index comes from the id's last two characters; if they do not parse, TryParse
        // sets world to 0. Only the first challenge that IsUnlocked reports as locked is
        // force-unlocked, and the unlock checks then run again for it.
        int.TryParse(itemId.Substring(itemId.Length-2), out world);
        var challenges = ChallengeMaster.GetChallengesByWorld(world);
        if(challenges != null) {
            foreach(Challenge ch in challenges) {
                if(!ch.IsUnlocked()) {
                    ch.mpd.forceUnlocked = true;
                    if(AppSettings.TESTING) ch.mpd.starsEarned = 1;
                    ItemMaster.CheckForUnlocks();
                    ItemMaster.CheckUnlockAtLevelStart(ch);
                    break;
                } 
            }
            
            // Challenge tiles are refreshed only when the Menu2 scene is loaded.
            if(Application.loadedLevelName=="Menu2") {
                ChallengeTilesLoader.UpdatePanel();
            }
        }
    }


    public void OnClick(IAPItem item) {
        // Checks run in order: store not ready, then already owned, each ending in an alert. The
        // free-watch id starts the video directly, without the confirm dialog that WatchVideo_Ask
        // shows.
        if(!GameStore_Controller.ins.IsReady()) {
            DialogHelper.ShowDialog("rest area", new string[]{ScriptLocalization.Store_InitNotCompleted, ScriptLocalization.Dialog_OK, string.Empty, string.Empty}, DialogType.ALERT, null, false, -1, true);
        } else if(item.owned) {
            DialogHelper.ShowDialog("rest area", new string[]{ScriptLocalization.Store_AlreadyOwnItem, ScriptLocalization.Dialog_OK, string.Empty, string.Empty}, DialogType.ALERT, null, false, -1, true);
        } else {
            if(item.id == "free-watch") {
                WatchVideo_ShowVideo();
            } else {
                OnPurchaseIAPAcceptEvent(item);
            }
            UpdateActiveTab();
        }
    }

    public void OnPurchaseIAPAcceptEvent(IAPItem itemToPurchase) {
        // Both callbacks forward to private handlers, which queue their dialog with CacheDialog
        // instead of showing it.
        GameStore_Controller.ins.PurchaseStoreIAP(itemToPurchase, (it)=>{OnPurchaseSucceeded(it);}, (it, f, m)=>{OnPurchaseFailed(it, f, m);});
    }

    private void OnPurchaseFailed(IAPItem item, FailReason reason, string errorMessage) {
        Debug.Log("GOOOOOT HERE");
        string message = "---";
        // Each known reason maps to a localized message and an analytics tag. The default tag is
        // built from the error message, with spaces turned into dashes and then URL-escaped,
        // followed by the item id.
        switch(reason) {
        case FailReason.ALREADY_OWNED:
            message = ScriptLocalization.IAP_Error_AlreadyOwned;
            AnalyticsComponent.Monetization("iap-already-owned/"+reason, 0);
            break;
        case FailReason.NO_IAP_SDK_CONFIGURED:
            message = ScriptLocalization.IAP_Error_NoIAPSDK;
            AnalyticsComponent.Monetization("iap-no-sdk-conf/"+reason, 0);
            break;
        case FailReason.MISSING_PRICE:
            message = ScriptLocalization.IAP_Error_MissingPrice;
            AnalyticsComponent.Monetization("iap-missing-price/"+reason, 0);
            break;
        case FailReason.NOT_READY:
            message = ScriptLocalization.IAP_Error_NotReady;
            AnalyticsComponent.Monetization("iap-not-ready/"+reason, 0);
            break;
        default:
            message = ScriptLocalization.IAP_Error_Default;
            AnalyticsComponent.Monetization("iap-fail/"+WWW.EscapeURL(errorMessage.Replace(" ", "-"))+"/"+item.id, 0);
            break;
        }
        CacheDialog("rest area", new string[]{message, ScriptLocalization.Dialog_OK, string.Empty, string.Empty});
    }

    /*************************************/
    //>>>>>>>>>> STORE PURCHASED LOGIC

    private void OnPurchaseSucceeded(IAPItem iap) {
        // Saves before reading the granted items.
        PlayerData.i.Save();
        Dictionary<Item, int> items = iap.data.GetItemsList();

        // For ids starting with coins, the dialog shows the quantity of the last entry enumerated,
        // or -1 if the list is empty.
        if(iap.data.iapItemId.StartsWith("coins")) {
            int ammount = -1;
            foreach(Item i in items.Keys) {
                ammount = items[i];
            }
            SolvaRaAudioManager.PlayCoinRegister();
            CacheDialog("give-coins", new string[]{ammount.ToString(), ScriptLocalization.Dialog_OK, string.Empty, string.Empty});
        } else {
            string thanks = ScriptLocalization.IAP_Thanks +"\n";
            foreach(Item i in items.Keys) {
                // Each item adds a line with its quantity and then its localized name, so 3 of an
                // item shows as 3 followed by that name.
                thanks += "\n"+items[i]+" "+i.localizedName;
            }
            CacheDialog("rest area", new string[]{thanks, ScriptLocalization.Dialog_OK, string.Empty, string.Empty});
        }

        UpdateActiveTab();
    }

    // show after store's OnDisable, since it destroys itself in Back method
    private void CacheDialog(string dialogName, string[] dialogText) {
        // A second call before LateUpdate replaces the first pending dialog.
        cachedDialog = true;
        cachedDialogName = dialogName;
        cachedDialogText = dialogText;
        Debug.Log("Caching dialog "+dialogName);
    }

    void LateUpdate() {
        if(cachedDialog) {
            Debug.Log ("Resolving cached dialog "+cachedDialogName);
            // The flag is cleared before showing, so each cached dialog appears once.
            cachedDialog = false;
            DialogHelper.ShowDialog(cachedDialogName, cachedDialogText, DialogType.ALERT, null, false, -1, false);
            cachedDialogText = null;
        }
    }
}
