using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// This class is responsible for holding all the IAP items' data.
/// It will be loaded when the game starts and the other objects can get information about IAP from here.
/// It gets the items from a JSON file, either saved on the device or found in resources
/// </summary>
public class IAPItemMaster {
    /// <summary>
    /// The folder under Data is the name of the configured store provider, so each store build
    /// reads its own catalogue.
    /// </summary>
    public static string ResourcePath = "Data/"+Enum.GetName(typeof(AppSettings.StoreProviders), AppSettings.Store)+"/iap_store";
    private static string SavedDataPath = Path.Combine(Application.persistentDataPath, "iap_store.txt");
    private static string KEY = "iapPlayerData";

    public const string INSURANCE_ID = "insurance-pack";
    public const string UFO_ID = "ufo-pack";

    public static List<IAPItem> iapItems;
    static Dictionary<string,IAPPlayerData> dicPlayerData;

    public static IAPItem insurancePack {
        get { return GetStoreItemById(INSURANCE_ID); }
    }

    public static IAPItem ufoPack {
        get { return GetStoreItemById(UFO_ID); }
    }

    //This is called when the game initializes
    public static void Init(bool forceUpdate) {
        iapItems = new List<IAPItem>();

        // Player data must be loaded before the items, because LoadFromJSON looks up and adds
        // entries in dicPlayerData.
        LoadPlayerData();
        LoadItems(forceUpdate);

        // AddSaveDelegate uses the PlayerData instance field directly, so PlayerData.i must have
        // been created before this call.
        PlayerData.AddSaveDelegate(SavePlayerData);
    }

    /// <summary>
    /// Gets a item with the specified id
    /// </summary>
    /// <param name="id">The id as defined on the JSON</param>
    /// <returns>The item defined for the select id, or null if not found</returns>
    public static IAPItem GetStoreItemById(string id)
    {
        // Linear search; returns the first match if the JSON holds duplicate ids.
        foreach (IAPItem it in iapItems)
            if (it.id == id) return it;
        
        return null;
    }

    public static IAPItem GetItemBySKU(string key) {

        foreach (IAPItem it in iapItems) {

            // Matches on the store SKU, not on the game's own id.
            if (it.data.unibillItemId == key )
                return it;
        }
            return null;
    }

    static void LoadItems(bool forceUpdate) {
        string json = string.Empty;
        // A file saved on the device takes precedence over the bundled resource; if neither exists
        // the cast yields null and reading text throws.
        if (File.Exists(SavedDataPath)) {
            using (StreamReader streamReader = File.OpenText(SavedDataPath))
                json = streamReader.ReadToEnd();
        }
        else
            json = (Resources.Load(ResourcePath) as TextAsset).text;
        LoadFromJSON(json);
    }

    static void LoadFromJSON(string json) {
        List<IAPItemData> tempList = SolvaRaJSON.ToObject<List<IAPItemData>>(json);
        foreach (IAPItemData itemData in tempList) {

            IAPPlayerData iapPlayerData = null;

            // Purchase state is keyed by item id, so ownership carries over when the catalogue is
            // reloaded or replaced.
            if(dicPlayerData.ContainsKey(itemData.iapItemId)) {
                iapPlayerData = dicPlayerData[itemData.iapItemId];
            } else {
                iapPlayerData = new IAPPlayerData(itemData.iapItemId);
                // New items are added to the saved dictionary so they are written on the next
                // save.
                dicPlayerData.Add(itemData.iapItemId, iapPlayerData);
            }

            iapItems.Add(new IAPItem(itemData, iapPlayerData));
        }

        // Older saved purchase data is merged only after every item has been built.
        if(DataCompatibility_112.HasIAPData()) {
            DataCompatibility_112.UpdateIAPData(iapItems);
        }
    }

    static void LoadPlayerData() {
        if (PreviewLabs.PlayerPrefs.HasKey(KEY)) {
            string unlocksJSON = PreviewLabs.PlayerPrefs.GetString(KEY);
            dicPlayerData = SolvaRaJSON.ToObject<Dictionary<string,IAPPlayerData>>(unlocksJSON);
        } else {
            dicPlayerData = new Dictionary<string, IAPPlayerData>();
        }  
    }

    static void SavePlayerData() {
        string unlocksJSON = SolvaRaJSON.ToJSON(dicPlayerData);
        PlayerPrefsEx.SetString(KEY, unlocksJSON);
    }


}

public class IAPPlayerData {
    public readonly string id;
    public bool owned;
    public IAPReceipt[] receipts;

    /// <summary>
    /// Parameterless constructor for the JSON deserializer; id, owned and receipts are left at
    /// defaults, so receipts can be null here.
    /// </summary>
    public IAPPlayerData() {

    }

    public IAPPlayerData(string id) {
        this.id = id;
        owned = false;
        receipts = new IAPReceipt[0];
    }

    public void MarkAsBought() {
        owned = true;
    }

    public void Add(IAPReceipt r) {
        // A null receipt is ignored.
        if (r == null) {
            return;
        }

        // The array grows by one per receipt, keeping the arrival order; for example 2 receipts
        // become 3, the new one last.
        IAPReceipt[] temp = new IAPReceipt[receipts.Length + 1];
        for (int i = 0; i < receipts.Length; i++) {
            temp[i] = receipts[i];
        }

        //Add at the end;
        temp[temp.Length - 1] = r;
        receipts = temp;
    }
}
