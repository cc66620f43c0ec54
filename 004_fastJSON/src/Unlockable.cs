using System;
using UnityEngine;

public class Item {

    /// <summary>
    /// Unlocked and owned differ: an item can be unlocked with a quantity of 0.
    /// </summary>
    public bool unlocked {
        get { return pd.unlocked; }
    }

    public bool owned {
        get {
            return pd.quantity > 0;
        }
    }

    public ItemData data;
    public ItemPlayerData pd;

    public Item(ItemData data, ItemPlayerData pd) {
        this.data = data;
        this.pd = pd;
    }

    public string id {
        get { return data.itemId; }
    }

    /// <summary>
    /// Checks if the player would unlock this item if he was at the start of this specified Challenge, without actually changing the unlock state
    /// </summary>
    /// <param name="c">The challenge being started</param>
    /// <returns></returns>
    public bool WouldUnlockAtLevelStart(Challenge c)
    {
        // An already unlocked item never reports a new unlock, so it is not listed twice.
        if(pd.unlocked)
            return false;
            
        //If it has unlocks on level start and the level being started is the one that unlocks it
        if(data.unlockWorldId > 0 && data.unlockWorldId == c.data.world && data.levelToUnlock <= c.data.order && (data.unlockValidModes & (int)c.type) != 0)
            return true;

        return false;
    }

    public bool WouldUnlock() {
        if (pd.unlocked) 
            return false;
        
        // With unlockWorldId -1 and levelToUnlock 5, the item unlocks after 5 completed missions.
        if (data.unlockWorldId < 0) {
            //A negative number is directly the amount of missions needed to unlock
            return ChallengeMaster.CountCompleted() >= data.levelToUnlock;
        }

        Challenge dependency = ChallengeMaster.GetChallenge(data.unlockWorldId, data.levelToUnlock);
        // A missing challenge never unlocks the item.
        return dependency != null && dependency.IsUnlocked();
    }

    public bool CheckForUnlock() {
        if (WouldUnlock()) {
            Unlock();
            return true;
        }

        return false;
    }

    public bool CheckForUnlockAtLevelStart(Challenge c)
    {
        // Either rule is enough.
        if(WouldUnlockAtLevelStart(c) || WouldUnlock()) {
            Unlock();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlock is idempotent: the grant of amountToGive happens only on the first unlock, and only
    /// when giveAllowed is true.
    /// </summary>
    public void Unlock(bool giveAllowed = true) {
        if (pd.unlocked) {
            return;
        }

        pd.unlocked = true;

        if (data.amountToGive > 0 && giveAllowed) {
            pd.Add(data.amountToGive);
        }

        // A negative tutorial priority means the item has no tutorial, so it is marked as already
        // shown.
        if(data.tutorialPriority < 0) {
            pd.tutorialShown = true;
        }
    }

    public string localizedName {
        // Dashes become underscores in the key, so "double-coins" looks up
        // "Item_Name_double_coins".
        get { return I2.Loc.ScriptLocalization.Get("Item_Name_" + id.Replace("-", "_")); }
    }

    public string ToStringFull() {
        string temp = "" + data.itemId + "\n";
        temp += "    unlocked: " + unlocked;
        temp += "    owned: " + owned;
        return temp;
    }
}

public class ItemData {
    public string itemId;
    public string displayName;
    public string category;

    public string spriteName;

    public int unlockWorldId;
    public int levelToUnlock;
    public bool unlockOnLevelStart;
    /// <summary>
    /// For example, values 1 and 4 give 5; a mode passes if its bit is in this value.
    /// </summary>
    public int unlockValidModes;    //This is an int 'flag', meaning it must be a sum of the possible values with bitwise or related

    public int amountToGive;

    //If it has a tutorial that is shown (on top of "new unlockable"), like post-teach for some entry that was just unlocked
    public bool showTutorialOnStart;

    public int tutorialPriority;        //This is the one that is shown when entering showroom / store (only for item shown on start)
}
