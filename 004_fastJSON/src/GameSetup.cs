/*
 * Holds the current challenge, its map, the difficulty and the play mode in static fields, which
 * outlive scene loads, so the Play scene can read what a menu chose. Every start path sets
 * fromMenu and playMode, then passes the challenge to SetMission, which fills chal, currentLevel
 * and currentLevelInt together.
 */
using UnityEngine;

public static class GameSetup
{
    public static class GameMode { public const Mode NORMAL = Mode.Normal; }
    public static Challenge chal;
    public static LevelData.Level currentLevel;
    public static int currentLevelInt;      // current level as int for convenience
    public static Difficulty difficulty = Difficulty.Normal;
    public static Mode playMode;
    public static bool fromMenu;

    public static void StartGame(Challenge nextMission)
    {
        fromMenu = true;

        // Mode and mission are set before the asynchronous load, so the Play scene finds them
        // ready.
        playMode = Mode.Normal;
        SetMission(nextMission);
        Application.LoadLevelAsync("Play");
    }

    public static void StartInfiniteGame(Difficulty diff, ChallengeType type, LevelData.Level level)
    {
        fromMenu = true;

        playMode = Mode.Infinite;
        Challenge mission = ChallengeMaster.GetFirstChallengeOnMap(level, 90);
        SetMission(mission);
        Application.LoadLevelAsync("Play");
    }

    public static void SetMultiplayerMission(Difficulty diff, ChallengeType type, LevelData.Level level)
    {
        fromMenu = true;

        // Assassin is refused with a UnityException before any field but fromMenu changes; unlike
        // the other start paths, no scene is loaded here.
        if (type == ChallengeType.Assassin)
        {
            throw new UnityException("Invalid infinite mode");
        }
        difficulty = diff;
        playMode = Mode.Infinite;
        Challenge mission = ChallengeMaster.GetChallengeByDesc(level, diff, type);
        SetMission(mission);
    }

    public static void SetMission(Challenge nextMission)
    {
        chal = nextMission;
        currentLevel = chal.data.map;
        currentLevelInt = (int)chal.data.map;

        // Only Assassin and Destroy get a car check: if assassinCar names no known car definition,
        // it is replaced with "v-red" on the challenge data itself.
        if(chal.type == ChallengeType.Assassin || chal.type == ChallengeType.Destroy)
        {
            if(CarDefinitionMaster.GetCarDefById(chal.data.assassinCar) == null)
            {
                chal.data.assassinCar = "v-red";
            }
        }
    }

    public static void Init()
    {
        // Fills the shared fakeChallenge with fixed values, a Crash challenge on Fargo, and makes
        // it the current mission.
        var data = ChallengeMaster.fakeChallenge.data;
        data.map = LevelData.Level.Fargo;
        data.type = ChallengeType.Crash;
        data.assassinCar = "v-moto";
        data.goals = new int[]{20, 50, 60};
        data.timer = 60;
        data.bonusTarget = 200;
        data.bonusIncrement = 5;
        data.carsOnRoadInitial = 6;
        data.carsOnRoadMax = 5;
        data.carsOnRoadIncreaseTimerNormal = 10;
        data.injectionTimer = 0.1f;
        data.multiCarInjectionChance = 0.25f;
        data.order = 1;

        data.assassinRatioDecreaseBy = 0.1f;
        data.assassinRatioDecreaseTime = 10f;
        data.assassinRatioMin = 0.1f;
        data.assassinRatioStart = 2f;

        data.events = "1 | Convoy 3;";

        SetMission(ChallengeMaster.fakeChallenge);
    }

    public static bool IsCrash()
    {
        // Assassin, Crash and Destroy, read from chal.data.type, count as crash modes; IsSave is
        // true for every other type.
        return chal.data.type == ChallengeType.Assassin
            || chal.data.type == ChallengeType.Crash
            || chal.data.type == ChallengeType.Destroy;
    }
    public static bool IsSave()
    {
        return !IsCrash();
    }
}
