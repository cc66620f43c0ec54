/*
 * Loads item definitions from a JSON file in persistent storage, or from a Resources text asset
 * when none exists there, and pairs each one with its saved per-player state, kept as a single
 * JSON string in PlayerPrefs under KEY. Init must run before any lookup: it creates
 * dicUnlockables, loads everything and registers SavePlayerData with PlayerData, which needs the
 * PlayerData singleton to exist already. Lookups, progression queries and unlock checks all read
 * dicUnlockables, and unlock checks defer to each Item's own rules. ItemPlayerData holds the
 * mutable quantity and flags and notifies listeners when the quantity changes through its methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;

public class ItemMaster {
    static string ResourcePath = "Data/items";
    /// <summary>
    /// When this file exists it replaces the bundled Resources data entirely.
    /// </summary>
    static string SavedDataPath = Path.Combine(Application.persistentDataPath, "items.txt");

    public const string BOOKIE = "bookie";
    public const string CASH = "cash";
    public const string INSURANCE = "insurance-certificate";
    public const string BOOST_SAVE = "boost-save";
    public const string BOOST_EXPLOSIVES = "boost-explosives";
    public const string BOOST_SLOW_TARGET = "boost-slow-target";
    public const string BOOST_TIMER = "boost-timer";

    public const string BANK_NAME = "vehicle-bank";

    /// <summary>
    /// Looked up on every access, so these return null until items with these ids are loaded.
    /// </summary>
    public static Item COIN_DUPLICATOR { get { return GetItemById("double-coins"); } }
    public static Item DOUBLE_TAP { get { return GetItemById("double-tap"); } }


    /// <summary>
    /// Saved state keyed by item id; entries for ids missing from the current item list stay in it
    /// and are saved again unchanged.
    /// </summary>
    static Dictionary<string, ItemPlayerData> dicItemPlayerData;
    public static Dictionary<string, Item> dicUnlockables;

    static string KEY = "all_unlocks2";


    public static ItemPlayerData cashData { get { return GetItemPlayerData(CASH); } }

    //This is called when the game initializes
    public static void Init(bool forceUpdate) {
        dicUnlockables = new Dictionary<string, Item>();

        LoadItems(forceUpdate);
        PlayerData.AddSaveDelegate(SavePlayerData);
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public static Item GetItemById(string id) {
        if (!dicUnlockables.ContainsKey(id)) {
            return null;
        }
        return dicUnlockables[id];
    }

    /// <summary>
    /// Among owned items whose id starts with subid, returns the largest number after the last '-':
    /// owning "boost-timer-1" and "boost-timer-3" gives 3. Returns -1 when none is owned. A suffix
    /// that is not a number counts as 0, because TryParse sets its output to 0 on failure. The
    /// match is by prefix, so "boost" takes in every "boost-..." id.
    /// </summary>
    public static int GetLastOwnedPowerIndex(string subid)
    {
        int ret = -1;

        foreach (string id in dicUnlockables.Keys)
        {
            if (id.StartsWith(subid) && dicUnlockables[id].owned)
            {
                int i = -1;
                int.TryParse(id.Substring(id.LastIndexOf("-") + 1), out i);
                if (ret < 0 || i > ret)
                    ret = i;

            }
        }
        return ret;
    }

    /// <summary>
    /// Same scan as GetLastOwnedPowerIndex but returns the item; on equal numbers the first one met
    /// in dictionary order wins, and null means none is owned.
    /// </summary>
    public static Item GetLastOwnedItemInProgression(string subid)
    {
        int ret = -1;
        Item rItem = null;
        foreach (string id in dicUnlockables.Keys)
        {
            if (id.StartsWith(subid) && dicUnlockables[id].owned)
            {
                int i = -1;
                int.TryParse(id.Substring(id.LastIndexOf("-") + 1), out i);
                if (ret < 0 || i > ret)
                {
                    ret = i;
                    rItem = dicUnlockables[id];
                }
            }
        }
        return rItem;
    }

    /// <summary>
    /// Sorted by id as text, so "x-10" comes before "x-2" when suffixes differ in length.
    /// </summary>
    public static List<Item> GetItemProgression(string subid)
    {
        return dicUnlockables.Values.Where(it => it.id.StartsWith(subid)).OrderBy(it => it.id).ToList<Item>();
    }

    /// <summary>
    /// False for an empty progression as well as for a fully owned one.
    /// </summary>
    public static bool HasNonOwnedItemInProgression(string subid)
    {
        foreach (Item it in GetItemProgression(subid))
            if (!it.owned)
                return true;
        return false;
    }

    /// <summary>
    /// Null when the id is unknown, as with GetItemById.
    /// </summary>
    public static ItemPlayerData GetItemPlayerData(string id) {
        Item item = GetItemById(id);
        if (item != null) {
            return item.pd;
        }
        return null;
    }

    /// <summary>
    /// Call this after a level is loaded, to check if any items can be unlocked just by starting the level
    /// </summary>
    public static List<Item> CheckUnlockAtLevelStart(Challenge c)
    {
        // Each item unlocks either through its level-start rule for c or through its normal rule;
        // items that were already unlocked return false, so the list holds only items unlocked by
        // this call.
        List<Item> unlockedItems = new List<Item>();

        foreach (Item item in dicUnlockables.Values)
        {
            if (item.CheckForUnlockAtLevelStart(c))
            {
                unlockedItems.Add(item);
            }
        }

        return unlockedItems;
    }


    //Returns all items that were unlocked in this check
    public static List<Item> CheckForUnlocks() {
        // Items that were already unlocked are skipped, so the list holds only newly unlocked
        // ones; unlocking may also add amountToGive to the item's quantity.
        List<Item> unlockedItems = new List<Item>();

        foreach (Item item in dicUnlockables.Values) {
            if (item.CheckForUnlock()) {
                unlockedItems.Add(item);
            }
        }

        return unlockedItems;
    }


    static void LoadItems(bool forceUpdate) {
        string json = string.Empty;

        //Try to load data saved in memory
        if (File.Exists(SavedDataPath)) {
            using (StreamReader streamReader = File.OpenText(SavedDataPath))
                json = streamReader.ReadToEnd();
            Debug.Log("ITEM DATA: Read from saved version instead of resources.");
        }
        else //Load default file if none was found
            json = (Resources.Load(ResourcePath) as TextAsset).text;

        LoadFromJSON(json);

        foreach (Item u in dicUnlockables.Values) {
            u.CheckForUnlock();
        }
    }

    /// <summary>
    /// Loads from a saved JSON
    /// </summary>
    /// <param name="json">The JSON saved with PlayerData</param>
    public static void LoadFromJSON(string json) {
        // Player state is reloaded from PlayerPrefs first, so calling this again replaces any
        // in-memory changes that were not saved.
        LoadPlayerData();
        // Earlier Item objects are dropped here; anyone still holding one keeps an object that
        // this class no longer tracks.
        dicUnlockables.Clear();
        List<ItemData> itemDataList = SolvaRaJSON.ToObject<List<ItemData>>(json);
        foreach (ItemData itemData in itemDataList) {

            ItemPlayerData itemPlayerData = null;

            // A new id gets fresh state, which is also added to dicItemPlayerData so the next save
            // stores it. A repeated itemId in the JSON makes dicUnlockables.Add throw.
            if(dicItemPlayerData.ContainsKey(itemData.itemId)) {
                itemPlayerData = dicItemPlayerData[itemData.itemId];
            } else {
                itemPlayerData = new ItemPlayerData();
                dicItemPlayerData.Add(itemData.itemId, itemPlayerData);
            }
            dicUnlockables.Add(itemData.itemId, new Item(itemData, itemPlayerData));
        }

        // Old-format data is applied after all items exist and before the unlock pass, so
        // converted state is seen by CheckForUnlock.
        foreach (Item i in dicUnlockables.Values) {
            if (DataCompatibility_112.HasItemData(i)) {
                Debug.Log("Found old data for item " + i.data.itemId);
                DataCompatibility_112.UpdateItemPlayerData(i);
            }
        }

        // Unlocking may add amountToGive and so fire the quantity listeners.
        foreach (Item u in dicUnlockables.Values) {
            u.CheckForUnlock();
        }
    }

    static void LoadPlayerData() {

        if (PreviewLabs.PlayerPrefs.HasKey(KEY)) {
            string unlocksJSON = PreviewLabs.PlayerPrefs.GetString(KEY);
            dicItemPlayerData = SolvaRaJSON.ToObject<Dictionary<string, ItemPlayerData>>(unlocksJSON);
        } else {
            dicItemPlayerData = new Dictionary<string, ItemPlayerData>();
        }
    }

    /// <summary>
    /// Writes every entry, including ids not in the current item list; runs during PlayerData.Save
    /// through the delegate registered in Init.
    /// </summary>
    static void SavePlayerData() {
        string unlocksJSON = SolvaRaJSON.ToJSON(dicItemPlayerData);
        PlayerPrefsEx.SetString(KEY, unlocksJSON);
    }


}

/// <summary>
/// Mutable per-player state for one item; the same instance is held by Item.pd and
/// dicItemPlayerData, so changes made through either are saved.
/// </summary>
public class ItemPlayerData {

    public bool unlocked;
    public bool tutorialShown;

    /// <summary>
    /// Setting this property directly skips the listeners; SetQuantity, Add and Remove notify them.
    /// </summary>
    public int quantity { get; set; }

    public ItemPlayerData() {
        quantity = 0;
    }

    public delegate void ChangeLister(int currentQuantity);
    protected ChangeLister changeListeners;

    /// <summary>
    /// Listeners receive the new quantity after it is stored.
    /// </summary>
    public void SetQuantity(int q) {
        quantity = q;
        if (changeListeners != null) changeListeners(quantity);
    }

    public void Add(int q) {
        SetQuantity(quantity + q);
    }

    /// <summary>
    /// No lower bound: removing 3 from 2 leaves -1.
    /// </summary>
    public void Remove(int q) {
        SetQuantity(quantity - q);
    }

    /// <summary>
    /// Adding the same callback twice makes it fire twice; RemoveListener removes one occurrence.
    /// </summary>
    public void AddListener(ChangeLister callback) {
        changeListeners += callback;
    }
    public void RemoveListener(ChangeLister f) {
        changeListeners -= f;
    }
}
