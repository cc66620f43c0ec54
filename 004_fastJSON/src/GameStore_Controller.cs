/*
 * Runs in-app purchases through Unibill, one item at a time. Start checks for the inventory
 * resource and subscribes to Unibill events before calling Initialise. onBillerReady marks the
 * store ready and copies localized prices onto matching IAP items. PurchaseStoreIAP stores the
 * item and the caller's callbacks. Unibill's complete, cancel or fail event then applies the
 * purchase or reports failure, and CleanAfterPurchase clears the item and callbacks for the next
 * request.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class GameStore_Controller : MonoBehaviour {

	public static GameStore_Controller ins;
	
	private Unibill.Biller biller;
	
	/// <summary>
	/// Item of the purchase in progress; while it is set new requests are refused, and the
	/// completion paths only call back while it is set.
	/// </summary>
	private IAPItem iap_in_cart = null;
	private bool ready = false;

	public System.Action<IAPItem, FailReason, string> onPurchaseFailedCallback;
	public System.Action<IAPItem> onPurchaseSucceededCallback;
	
	public bool IsReady(){
		return ready;
	}
	

	void Awake () {
		ready = false;
		ins = this;
	}

	
	void Start(){
	 	// Either resource name is accepted; with neither, the object is deactivated and ready is
	 	// never set.
	 	if ((Resources.Load("unibillInventory.json") == null)&&(Resources.Load("unibillInventory") == null)){
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
		}
		else{
			
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			
			// Listen to consumable events
			Unibiller.onPurchaseCancelled += onCancelled;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseComplete += onPurchased;

			Debug.Log("Initializing Unibiller");
			Unibiller.Initialise();
		}
	}
	
	private void onBillerReady(UnibillState state){
		// SUCCESS_WITH_ERRORS still counts as ready; other states leave ready false, but prices
		// are still copied below.
		if (state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS){
			ready = true;
		}
		
		
		Debug.Log("onBillerReady:" + state);
		foreach (PurchasableItem uniItem in Unibiller.AllPurchasableItems)
		{
			IAPItem iap = IAPItemMaster.GetItemBySKU(uniItem.Id);
			if (iap==null)	//not an item we sell through unibill
				continue;
			
			// Items without a localized price are skipped unless testing, so GetProviderData stays
			// null for them and PurchaseStoreIAP fails them with MISSING_PRICE outside the editor.
			if ((!string.IsNullOrEmpty(uniItem.localizedPriceString)) || AppSettings.TESTING){
				iap.SetProviderData(new IAPProviderData(uniItem.Id, uniItem.localizedPriceString, uniItem.localizedTitle, uniItem.localizedDescription));
			}
			else{
				Debug.Log("Skipping uniItem " + uniItem.Id + " because the data appears to be null");
			}
		}
		
		// Restoring previous transactions runs only for new players.
		if (PlayerData.newPlayer){
			Unibiller.restoreTransactions();
		}
	}
	
	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}
	
	void onPurchased (PurchasableItem item) {
		Debug.Log("Purchase OK: " + item.Id);
		Debug.Log(string.Format("{0} has now been purchased {1} times.",
                                item.name, Unibiller.GetPurchaseCount(item)));
		
		// A SKU that GetItemBySKU cannot match arrives as null, and IAPPurchaseSuccess reports it
		// as SDK_FAILED.
		IAPPurchaseSuccess(IAPItemMaster.GetItemBySKU(item.Id), item);
	}
	
	void onCancelled (PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);
		
		string errStr = I2.Loc.ScriptLocalization.IAP_Cancelled;
		// The cancel and fail events do not check which item fired them; they fail whatever item
		// is in the cart.
		CompletePurchaseAsFailed(FailReason.CANCELLED, errStr);
	}
	void onFailed (PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);
		string errStr = I2.Loc.ScriptLocalization.IAP_Error_Default;
		
		CompletePurchaseAsFailed(FailReason.SDK_FAILED, errStr);
	}
	
	public void PurchaseStoreIAP(IAPItem iap, System.Action<IAPItem> onPurchaseSucceeded, System.Action<IAPItem, FailReason, string> onPurchaseFailed){
		// A null item returns without calling either callback.
		if (iap == null)
			return;
		
		if (!ready){
			Debug.Log(">>>ERROR<<< Cannot process purchase request: the GameStore_Controller is not ready");
			onPurchaseFailed(iap, FailReason.NOT_READY, "Store is not initialized");
			return;
		}

		// A second request while one is pending fails here, before its callbacks are stored, so
		// the pending purchase's callbacks stay unchanged.
		if (iap_in_cart != null){
			Debug.Log(">>>ERROR<<< There is already another purchase being processed");
			onPurchaseFailed(iap, FailReason.NOT_READY, "Store is not initialized");
			return;
		}
		
		// These stored callbacks are the ones CompletePurchaseAsFailed and
		// CompletePurchaseAsSucceeded invoke; CleanAfterPurchase resets them.
		onPurchaseFailedCallback += onPurchaseFailed;
		onPurchaseSucceededCallback += onPurchaseSucceeded;

		if (iap.ipd.owned && iap.data.consumable){
			CompletePurchaseAsFailed(FailReason.ALREADY_OWNED, string.Empty);
			return;
		}
		
		
		
		if (iap.GetProviderData() == null && Application.isEditor == false){
			CompletePurchaseAsFailed(FailReason.MISSING_PRICE, string.Empty);
			return;
		}

		// From here the request waits for a Unibill event, and iap_in_cart stays set until one
		// arrives.
		iap_in_cart = iap;
		Unibiller.initiatePurchase( iap_in_cart.GetProviderData().id );
	}
	
	/// <summary>
	/// The failure callback runs only while an item is in the cart, but cleanup runs in every case.
	/// </summary>
	void CompletePurchaseAsFailed(FailReason reason, string message)	{
		if (onPurchaseFailedCallback!=null && iap_in_cart!=null)
			onPurchaseFailedCallback(iap_in_cart, reason, message);
		
		CleanAfterPurchase();
	}
	

	void CompletePurchaseAsSucceeded()	{
		if (onPurchaseSucceededCallback!=null && iap_in_cart!=null)
			onPurchaseSucceededCallback(iap_in_cart);
		
		CleanAfterPurchase();
	}
	
	public void IAPPurchaseSuccess(IAPItem iap, PurchasableItem uniItem) {
		if (iap == null) {
			AnalyticsComponent.Monetization("iap-bad-data-001");
			CompletePurchaseAsFailed(FailReason.SDK_FAILED, "Something is not groovy with the transaction. Please contact us.");
			return;
		}
		AnalyticsComponent.Monetization("iap-success/" + iap.id);
		Log.iap( ">>SUCCESS<< On purchasse completed! " + uniItem.name );
		ApplyPurchase(iap, uniItem);
		CompletePurchaseAsSucceeded();
	}

	void ApplyPurchase(IAPItem iap, PurchasableItem uniItem){
		Log.iap("Applying purchse sku: " + iap.id);
		if (iap == null){
			Log.iap(">>ERROR<< Cannot apply NULL IAPItem");
			return;
		}
		PlayerData.i.GetStat(StatType.IAP_PURCHASED).increase(1);
		
		// Example: "$0.00" keeps the digits "000", parses to 0 and skips analytics, while "1,99"
		// gives 199. A string with no digits fails TryParse and counts as non-zero, and an
		// exception inside the try also leaves the price counted as non-zero.
		bool priceIsZero = false;
		try{
			var prizeString = uniItem.localizedPriceString;
			var prizeOnlyDigits = prizeString.Where(t=>char.IsDigit(t)).ToArray();
			string prizeIntString = new string( prizeOnlyDigits );
			
			int prize = 0;
			if ( int.TryParse(prizeIntString, out prize) && prize == 0 ){
				priceIsZero = true;
			}
		}
		catch (System.Exception){}
		
		if (priceIsZero){
			Debug.Log("Free IAP do not put it through the analytics");
		}
		else
		{
			AnalyticsComponent.IAP(iap.data.iapItemId, iap.data.price, AppSettings.StoreString, System.Guid.NewGuid().ToString());
		}
		
		// Consumables stay unowned so they can be bought again; all other items are marked owned.
		if (iap.data.consumable){
			//do nothing
		}
		else{
			iap.ipd.owned = true;
		}
		
		
		
		// For each granted item and count, cash is added to the balance; any other item is
		// unlocked if needed, marked tutorial-shown, and then gets the count.
		Dictionary<Item,int> itemsToApply = iap.data.GetItemsList();
		foreach (Item key in itemsToApply.Keys){
			Log.iap("Adding item " + key.id + " from iap " + iap.id);
			if (key.id == "cash"){
				PlayerData.i.AddCash(itemsToApply[key], true);
			}
			else{
				if (key.unlocked == false){
					key.Unlock(false);
					key.pd.tutorialShown = true;
				}
				key.pd.Add( itemsToApply[key] );
			}
		}
		
	}
	
	/// <summary>
	/// Resets the state so the next PurchaseStoreIAP is accepted and the old callbacks cannot fire
	/// again.
	/// </summary>
	private void CleanAfterPurchase(){
		Log.iap(">>IN APP PURCHASE<< Purchase process finished!");
		iap_in_cart = null;
		onPurchaseFailedCallback = null;
		onPurchaseSucceededCallback = null;

	}
}
