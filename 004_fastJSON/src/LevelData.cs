using UnityEngine;
using I2.Loc;

/// <summary>
/// The IDs of each level data are the same as the level's prefab name
/// </summary>
public class LevelData
{
    /// <summary>
    /// The numbers are the stored values; renumbering would change what saved ones refer to.
    /// </summary>
    public enum Level {
        Downtown = 0,
        Freeway = 1,
        Interchange = 2,
        Mainstreet = 3,
        NewYork = 4,
        Rio = 5,
        River = 6,
        Roundabout= 7,
        SanFrancisco = 8,
        Pukulani = 9,
        Telc = 10,
        TheClub = 11,
        Flatts = 12,
        Fargo = 13
    }

    public static string GetLocalizedNamed(Level level) {
        // The key uses the enum name, so renaming a member changes its lookup key.
        return ScriptLocalization.Get("LevelName_" + level.ToString());
    }
}
