/*
 * Keeps the player's settings, counters and stats in one lazily created shared instance, reading
 * and writing each setting straight through PreviewLabs.PlayerPrefs under the string keys declared
 * at the top. prepareDataStore must run before stats, GetStat or the stat-based properties are
 * used: it writes first-run defaults, assigns or restores the user id and rebuilds the stats
 * dictionary from saved totals. Save writes the audio volumes and every stat total, then calls
 * each delegate registered through AddSaveDelegate so other data holders store their own state,
 * and flushes once at the end. Cash is read and changed through the "cash" item's player data from
 * ItemMaster, cached after first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player data.
/// 
/// IMPORTANT: This should NOT inherit from MonoBehaviour
/// Because then it will not be persistent when each new level is loaded... it will always be garbage collected when the level is destroyed
/// </summary>
public class PlayerData
{
    #region KEYS
    const string KEY_SHOWROOM_TUTORIAL = "showroomTutorial";
    const string KEY_LANGUAGE = "language";
    /// <summary>
    /// Values for experimentProgressionOrder; its getter stores EXPERIMENT_PROGRESSION_SAVE when
    /// nothing has been saved yet.
    /// </summary>
    public const int EXPERIMENT_PROGRESSION_SAVE = 0;
    public const int EXPERIMENT_PROGRESSION_CRASH = 1;

    public const string KEY_BEST_SCORE = "bestScore";
    public const string KEY_BEST_STYLE = "bestStyles";
    public const string KEY_SFX_ACTIVE = "sfxActive";
    public const string KEY_SFX_VOLUME = "sfxVolume";
    public const string KEY_MUSIC_VOLUME = "musicVolume";
    public const string KEY_MUSIC_ACTIVE = "musicActive";

    public const string KEY_RATED_FOR_COINS = "ratedForCoins";

    public const string KEY_IN_GAME_HELP = "inGameHelp";

    public const string KEY_MISSION_DATA_UNLOCK = "statData_unlock_";
    public const string KEY_MISSION_DATA_BEST_SCORE = "statData_bestscore_";
    public const string KEY_MISSION_DATA_STARS_EARNED = "statData_stars_";

    /// <summary>
    /// Prefix for each stat total: Save and prepareDataStore append the stat's dictionary key, so a
    /// stat keyed "X" is stored under "statData_X".
    /// </summary>
    public const string KEY_STAT_DATA = "statData_";

    /// <summary>
    /// Used as a complete key despite the trailing underscore; nothing is appended to it in this
    /// class.
    /// </summary>
    public const string KEY_USER_ID = "userID_";
    public const string KEY_VIRTUAL_ITEM_PURCHASED = "nbItemsPurchased";
    public const string KEY_DATA_VERSION = "dataVersion";
    public const string KEY_WAS_PAID = "wasPaidVersion";
    public const string KEY_LAST_TIME_PLAYED = "lastTimePlayed";
    public const string KEY_INSTALL_DATE = "installDate";

    public const string KEY_ASKED_RATE_SECOND = "askedToRateSecondTime";
    public const string KEY_ASKED_RATE_FIRST = "askedToRateFirsTime";
    public const string KEY_HAS_RATED = "hasRated";

    public const string KEY_EXPERIMENT_1 = "experiment1";

    #endregion

    public delegate void SaveDelegate();

    /// <summary>
    /// Multicast list filled by AddSaveDelegate; Save invokes every callback in the order they were
    /// added.
    /// </summary>
    public SaveDelegate listSave;



    /// <summary>
    /// Cached user id: GetUserID fills it with a new GUID string when it is null or empty,
    /// prepareDataStore restores it from storage, and ResetUserInfo clears it.
    /// </summary>
    public static string userId;

    /// <summary>
    /// Set true by prepareDataStore only when no user id was stored yet, false otherwise.
    /// </summary>
    public static bool newPlayer;

    /// <summary>
    /// Generating an id here does not store it; only prepareDataStore writes it, and only when the
    /// key is missing.
    /// </summary>
    public static string GetUserID() {
        if (string.IsNullOrEmpty(userId)) {
            userId = Guid.NewGuid().ToString();
        }
        return userId;
    }

    public static Dictionary<string, int> sessionDataInt = new Dictionary<string, int>();

    // private fields - access with the i. prefix
    static PlayerData _instance = null;
    public Dictionary<string, Stat> stats;

    public int cashPerSavedCar = 10;
    public int cashPerCrashedCar = 10;
    private ItemPlayerData cashItemData;

    /// <summary>
    /// Set by Reset so that Save returns at once afterwards and cannot write values back over the
    /// wiped storage.
    /// </summary>
    bool reset = false;
    #region get/set methods


    /// <summary>
    /// Works on the shared instance i, not on this, so calling it on any PlayerData object prepares
    /// the singleton.
    /// </summary>
    public void Init() {
        i.prepareDataStore();
    }

    /// <summary>
    /// Lazily created singleton; AddSaveDelegate reads _instance directly, so i must have been
    /// accessed before anything registers a save delegate.
    /// </summary>
    public static PlayerData i {
        get {
            if (_instance == null) {
                _instance = new PlayerData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The total is a float and the cast truncates, so 7.9 stars reads as 7.
    /// </summary>
    public static int starsEarned {
        get {
            return (int)i.GetStat(StatType.STARS_COLLECTED).totalValue;
        }
    }

    /// <summary>
    /// Reads the stat's value for the current game rather than its all-time total.
    /// </summary>
    public float currentCrashScore {
        get {
            return GetStat(StatType.CAR_CRASHED).currentGameValue;
        }
    }

    public float currentSaveScore {
        get {
            return GetStat(StatType.CAR_SAVED).currentGameValue;
        }
    }

    //Settings Stat		
    public bool sfxActive {
        get {
            return PreviewLabs.PlayerPrefs.GetBool(KEY_SFX_ACTIVE);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_SFX_ACTIVE, value);
        }
    }

    public bool musicActive {
        get {
            return PreviewLabs.PlayerPrefs.GetBool(KEY_MUSIC_ACTIVE);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_MUSIC_ACTIVE, value);
        }
    }

    public bool inGameHelp {
        get {
            return PreviewLabs.PlayerPrefs.GetBool(KEY_IN_GAME_HELP);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_IN_GAME_HELP, value);
        }
    }

    /// <summary>
    /// Pattern shared by the flag getters below: when the key is absent the getter first writes the
    /// default through its own setter, so the read that follows always finds a stored value.
    /// </summary>
    public bool showroomTutorialShown {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_SHOWROOM_TUTORIAL)) {
                showroomTutorialShown = false;
            }
            return PreviewLabs.PlayerPrefs.GetBool(KEY_SHOWROOM_TUTORIAL);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_SHOWROOM_TUTORIAL, value);
        }
    }

    /// <summary>
    /// Defaults to "English" on first read, and that write makes isLanguageSet true from then on.
    /// </summary>
    public string preferredLanguage {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_LANGUAGE)) {
                preferredLanguage = "English";
            }
            return PreviewLabs.PlayerPrefs.GetString(KEY_LANGUAGE);
        }
        set {
            PlayerPrefsEx.SetString(KEY_LANGUAGE, value);
        }
    }

    /// <summary>
    /// Only checks whether the key exists, so one read of preferredLanguage makes this true even if
    /// no language was ever chosen.
    /// </summary>
    public bool isLanguageSet {
        get {
            return PreviewLabs.PlayerPrefs.HasKey(KEY_LANGUAGE);
        }
    }

    public bool ratedForCoins {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_RATED_FOR_COINS)) {
                ratedForCoins = false;
            }
            return PreviewLabs.PlayerPrefs.GetBool(KEY_RATED_FOR_COINS);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_RATED_FOR_COINS, value);
        }
    }

    /// <summary>
    /// Return true if the game was executed at least once with a version marked as HARD_CODED_EDITION_AS_PAID on AppSettings
    /// </summary>
    public bool wasPaidVersion {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_WAS_PAID)) {
                wasPaidVersion = false;
            }
            return PreviewLabs.PlayerPrefs.GetBool(KEY_WAS_PAID);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_WAS_PAID, value);
        }
    }

    /// <summary>
    /// No default is written here; prepareDataStore seeds this key with 0.
    /// </summary>
    public int virtualItemsPurchased {
        get {
            return PreviewLabs.PlayerPrefs.GetInt(KEY_VIRTUAL_ITEM_PURCHASED);
        }
        set {
            PreviewLabs.PlayerPrefs.SetInt(KEY_VIRTUAL_ITEM_PURCHASED, value);
        }
    }

    /// <summary>
    /// Whole days, truncated: an install 1.9 days ago gives 1. Uses local time, as installDate
    /// does.
    /// </summary>
    public int daysSinceInstall {
        get {
            return (int)(DateTime.Now - installDate).TotalDays;
        }
    }

    /// <summary>
    /// Stored as DateTime ticks; when the key is missing the current time is written first, so the
    /// first read becomes the install moment.
    /// </summary>
    public DateTime installDate {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_INSTALL_DATE)) {
                PlayerPrefsEx.SetLong(KEY_INSTALL_DATE, DateTime.Now.Ticks);
            }
            return new DateTime(PlayerPrefsEx.GetLong(KEY_INSTALL_DATE));
        }
    }

    /// <summary>
    /// Returns true if the player purchased IAP at some point on the app life
    /// </summary>
    public bool converted {
        // True once the IAP_PURCHASED stat total is above zero.
        get {
            return GetStat(StatType.IAP_PURCHASED).totalValue > 0;
        }
    }

    public bool askedToRateFirstTime {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_ASKED_RATE_FIRST)) {
                askedToRateFirstTime = false;
            }
            return PreviewLabs.PlayerPrefs.GetBool(KEY_ASKED_RATE_FIRST);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_ASKED_RATE_FIRST, value);
        }
    }

    public bool askedToRateSecondTime {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_ASKED_RATE_SECOND)) {
                askedToRateSecondTime = false;
            }
            return PreviewLabs.PlayerPrefs.GetBool(KEY_ASKED_RATE_SECOND);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_ASKED_RATE_SECOND, value);
        }
    }

    public bool hasRated {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_HAS_RATED)) {
                hasRated = false;
            }
            return PreviewLabs.PlayerPrefs.GetBool(KEY_HAS_RATED);
        }
        set {
            PreviewLabs.PlayerPrefs.SetBool(KEY_HAS_RATED, value);
        }
    }

    /// <summary>
    /// Holds one of the EXPERIMENT_PROGRESSION_ values; reads 0 (SAVE) on first access.
    /// </summary>
    public int experimentProgressionOrder {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_EXPERIMENT_1)) {
                experimentProgressionOrder = EXPERIMENT_PROGRESSION_SAVE;
            }
            return PreviewLabs.PlayerPrefs.GetInt(KEY_EXPERIMENT_1);
        }
        set {
            PreviewLabs.PlayerPrefs.SetInt(KEY_EXPERIMENT_1, value);
        }
    }
    
    //Purges only SOME important settings, not all playerprefs like in deleteSaves
    public void ResetUserInfo() {

        // Flags are rewritten as false rather than deleted, so their keys stay present; language,
        // experiment group, install date, last-played time and user id keys are removed instead,
        // and the getters or prepareDataStore recreate them on next use.
        hasRated = false;
        askedToRateFirstTime = false;
        askedToRateSecondTime = false;
        ratedForCoins = false;
        wasPaidVersion = false;
        showroomTutorialShown = false;
        virtualItemsPurchased = 0;

        PreviewLabs.PlayerPrefs.DeleteKey(KEY_LANGUAGE);
        PreviewLabs.PlayerPrefs.DeleteKey(KEY_EXPERIMENT_1);
        PreviewLabs.PlayerPrefs.DeleteKey(KEY_INSTALL_DATE);
        PreviewLabs.PlayerPrefs.DeleteKey(KEY_LAST_TIME_PLAYED);
        // Clearing the cached id makes GetUserID produce a new GUID, which is stored again the
        // next time prepareDataStore finds the key missing.
        userId = null;
        PreviewLabs.PlayerPrefs.DeleteKey(KEY_USER_ID);

        
    }

    #endregion

    #region private methods

    /// <summary>
    /// Reads 0 when no data version has been stored yet.
    /// </summary>
    public int dataVersion {
        get {
            if (!PreviewLabs.PlayerPrefs.HasKey(KEY_DATA_VERSION)) {
                dataVersion = 0;
            }
            return PreviewLabs.PlayerPrefs.GetInt(KEY_DATA_VERSION);
        }
        set {
            PreviewLabs.PlayerPrefs.SetInt(KEY_DATA_VERSION, value);
        }
    }

    public long lastTimePlayed {
        get {
            return PlayerPrefsEx.GetLong(KEY_LAST_TIME_PLAYED);
        }
        set {
            PlayerPrefsEx.SetLong(KEY_LAST_TIME_PLAYED, value);
        }
    }

    #endregion

    /// <summary>
    /// Needs ItemMaster loaded with a "cash" item, as the lookup result is dereferenced without a
    /// check. The cached object is the same one ItemMaster keeps in its saved dictionary, so
    /// changes made here are stored by its save delegate.
    /// </summary>
    public int currentCash {
        get {
            if (cashItemData == null) {
                cashItemData = ItemMaster.GetItemById("cash").pd;
            }
            return cashItemData.quantity;
        }
    }

    

    /// <summary>
    /// Changes the quantity through ItemPlayerData.Add, which notifies its listeners, and raises
    /// CASH_EARNED by the same amount; pass saveNow false to batch several changes before one Save.
    /// </summary>
    public void AddCash(int val, bool saveNow = true) {
        if(cashItemData == null) {
            cashItemData = ItemMaster.GetItemById("cash").pd;
        }
        cashItemData.Add(val);
        GetStat(StatType.CASH_EARNED).increase(val);
        if(saveNow)
            Save();
    }

    /// <summary>
    /// Counterpart of AddCash that records the amount as CASH_SPENT; the quantity has no lower
    /// bound, so removing 15 from 10 leaves -5.
    /// </summary>
    public void SubstractCash(int val, bool saveNow = true) {
        if (cashItemData == null) {
            cashItemData = ItemMaster.GetItemById("cash").pd;
        }
        cashItemData.Remove(val);
        GetStat(StatType.CASH_SPENT).increase(val);
        if(saveNow)
            Save();
    }

    /// <summary>
    /// Delegates are only ever added, so registering the same method twice makes Save invoke it
    /// twice. IAPItemMaster.Init and ItemMaster.Init register their savers here.
    /// </summary>
    public static void AddSaveDelegate(SaveDelegate save) {
        _instance.listSave += save;
    }

    /// <summary>
    /// Wipes every stored key, unlike ResetUserInfo, and does not set the reset flag, so a later
    /// Save still writes.
    /// </summary>
    protected void deleteSaves() {
        PreviewLabs.PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Asks every stat to reset its per-game state before a new game starts.
    /// </summary>
    public void onNewGame() {
        foreach (Stat s in stats.Values) {
            s.resetForNewGame();
        }
    }

    /// <summary>
    /// Records a new best: with 12 cars saved this game and a MOST_CAR_SAVED total of 9, the total
    /// becomes 12; an equal or lower count leaves it.
    /// </summary>
    public void onGameEnd() {
        if (GetStat(StatType.CAR_SAVED).currentGameValue > GetStat(StatType.MOST_CAR_SAVED).totalValue) {
            GetStat(StatType.MOST_CAR_SAVED).SetTotal(GetStat(StatType.CAR_SAVED).currentGameValue);
        }
    }

    #region stat methods

    public void incStat(StatType statId, float val = 1) {
        Stat s = GetStat(statId);
        if (s != null) {
            s.increase(val);
        }
    }

    public void decStat(StatType statId, float val = 1) {
        Stat s = GetStat(statId);
        if (s != null) {
            s.decrease(val);
        }
    }

    /// <summary>
    /// Only raises a total: with a total of 50, a val of 40 does nothing and a val of 60 sets it to
    /// 60.
    /// </summary>
    public void setStatIfLarger(StatType statId, float val) {
        Stat s = GetStat(statId);
        if (s != null && val > s.totalValue) {
            s.SetTotal(val);
        }
    }

    #endregion

    public void Save() {
        if (reset)
            return;

        float st = Time.realtimeSinceStartup;

        // Volumes are read from the audio manager's current values, so changes made by ToggleMusic
        // or ToggleSFX are stored only by the next Save.
        PreviewLabs.PlayerPrefs.SetFloat(KEY_SFX_VOLUME, SolvaRaAudioManager.sfxVolume);
        PreviewLabs.PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, SolvaRaAudioManager.musicVolume);
        // Skipped when prepareDataStore has not built the stats dictionary yet.
        if (stats != null) {
            foreach (string n in stats.Keys) {
                PreviewLabs.PlayerPrefs.SetFloat(KEY_STAT_DATA + n, stats[n].totalValue);
            }
        }

        // Registered savers run before Flush, so their writes go out in the same flush as the
        // stats.
        if (!reset && listSave != null) {
            listSave();
        }

        PreviewLabs.PlayerPrefs.Flush();
        // Cloud sync is pushed only when the cloud-save setting is the Amazon provider.
        if (AppSettings.CloudSave == AppSettings.CloudSaveProdivers.Amazon) {
            BadTrafficGameCircleManager.FlushWhispersync();
        }

        Debug.Log("Save time: " + (Time.realtimeSinceStartup - st));
    }


    public void prepareDataStore() {
        Debug.Log("Preparing player data store");
        newPlayer = false;
        // The masters load the items again after this, so the cached cash entry would be stale.
        cashItemData = null;

        // Passes the first-run defaults: full volume 1 for music and effects, sound, music and
        // in-game help on, and zero counters; only the two volumes are pushed back into the audio
        // manager.
        SolvaRaAudioManager.sfxVolume = PlayerPrefsEx.LoadOrSet(KEY_SFX_VOLUME, 1f);
        SolvaRaAudioManager.musicVolume = PlayerPrefsEx.LoadOrSet(KEY_MUSIC_VOLUME, 1f);

        PlayerPrefsEx.LoadOrSet(KEY_SFX_ACTIVE, true);
        PlayerPrefsEx.LoadOrSet(KEY_MUSIC_ACTIVE, true);

        PlayerPrefsEx.LoadOrSet(KEY_IN_GAME_HELP, true);
        PlayerPrefsEx.LoadOrSet(KEY_VIRTUAL_ITEM_PURCHASED, 0);
        PlayerPrefsEx.LoadOrSet(KEY_LAST_TIME_PLAYED, (long)0);

        // A missing user id marks a first run, so a new GUID and the install time are stored and
        // newPlayer is set; otherwise the stored id is loaded into userId.
        if (!PreviewLabs.PlayerPrefs.HasKey(KEY_USER_ID)) {
            PlayerPrefsEx.SetString(KEY_USER_ID, GetUserID());
            PlayerPrefsEx.SetLong(KEY_INSTALL_DATE, DateTime.Now.Ticks);
            newPlayer = true;
        }
        else {
            userId = PreviewLabs.PlayerPrefs.GetString(KEY_USER_ID);
        }

        // Rebuilt on every call: Stat.init fills the empty dictionary, then each total is replaced
        // by its statData_ value, with the freshly initialised total passed as the default for a
        // missing key.
        stats = new Dictionary<string, Stat>();
        Stat.init(stats);
        foreach (string n in stats.Keys) {
            stats[n].totalValue = PlayerPrefsEx.LoadOrSet(KEY_STAT_DATA + n, stats[n].totalValue);
        }
        Debug.Log("Player data store ready");
    }

    /// <summary>
    /// Wipes storage and blocks every later Save for the life of this instance, because nothing in
    /// this class clears the flag again.
    /// </summary>
    public void Reset() {
        reset = true;
        PreviewLabs.PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Zeroes totals in memory only; they reach storage on the next Save.
    /// </summary>
    public void ResetStats() {
        foreach (Stat s in stats.Values) {
            s.SetTotal(0);
        }
    }

    #region Stat / Music / SFX


    /// <summary>
    /// Turns the enum's int value into a stat name through Stat.nameLookup, then indexes stats,
    /// whose Dictionary indexer throws for a missing name.
    /// </summary>
    public Stat GetStat(StatType s) {
        return stats[Stat.nameLookup[(int)s]];
    }


    /// <summary>
    /// While music is on, each press lowers it by 0.2: 1, 0.8, 0.6, 0.4, 0.2, and the next press
    /// turns it off. The 0.21 threshold absorbs float rounding so a value near 0.2 still counts. A
    /// press while off restores volume 1 and turns music on.
    /// </summary>
    public void ToggleMusic() {
        if (musicActive && SolvaRaAudioManager.musicVolume <= .21f) {
            musicActive = false;
        }
        else if (musicActive) {
            SolvaRaAudioManager.musicVolume -= .2f;
        }
        else {
            SolvaRaAudioManager.musicVolume = 1f;
            musicActive = true;
        }
    }

    /// <summary>
    /// Same cycle as ToggleMusic, applied to sound effects.
    /// </summary>
    public void ToggleSFX() {
        if (sfxActive && SolvaRaAudioManager.sfxVolume <= .21f) {
            sfxActive = false;
        }
        else if (sfxActive) {
            SolvaRaAudioManager.sfxVolume -= .2f;
        }
        else {
            sfxActive = true;
            SolvaRaAudioManager.sfxVolume = 1f;
        }
    }



    #endregion

}
