/*
 * Supplies a Challenge for play inside the Unity editor. Awake switches the object off in any
 * build that is not running in the editor. GetChallenge either fetches a stored challenge by world
 * and index, or builds a new one from the inspector fields prefixed with fake. Those fake fields
 * are copied one by one into a ChallengeData, which is paired with a fresh MissionPlayerData.
 */
using UnityEngine;

public class EditorChallengeData : MonoBehaviour {

    /// <summary>
    /// Chooses the source in GetChallenge: when true, world and index pick a stored challenge and
    /// every fake field is ignored.
    /// </summary>
    public bool useRealChallenge;
    public int world;
    public int index;

    public string fakeId = "editor data";
    public LevelData.Level fakeMap;
    
    public string fakeRoadPrefabName = string.Empty;
    public string fakePropsPrefabName = string.Empty;

    public int fakeWorld;
    public int fakeOrder;
    /// <summary>
    /// Arrays are reference types, so GetChallenge hands this same array to the challenge; goal
    /// edits on either side show up in both.
    /// </summary>
    public int[] fakeGoals = new int[3];
    public int fakeTime = 45;
    public ChallengeType fakeChallengeType;

    public float fakeInjectionTimer = 1.0f;
    public int fakeCarsOnRoadInitial = 3;
    public float fakeCarsOnRoadIncreaseTimer = 10.0f;

    public float fakeMultiInjectionChance = 0.15f;
    public int fakeBonusTarget = 10;
    public int fakeBonusIncrement = 5;

    public string fakeAssassinCar;
    public float fakeAssassinRatioStart = 2.0f;

    public float fakeSpeedFactor = 1.1f;

    public string fakeName = "Name";
    public string fakeAvailableCars = "All cars";
    public string fakeEvents = string.Empty;

    void Awake() {
        // Outside the editor the object is switched off, so its other Unity callbacks stop.
        if (!Application.isEditor) {
            gameObject.SetActive(false);
            return;
        }
    }

    public Challenge GetChallenge() {
        Challenge result;

        if (this.useRealChallenge) {
            // A stored challenge is returned as ChallengeMaster gives it, with no fake values
            // applied.
            result = ChallengeMaster.GetChallenge(this.world, this.index);
        } else {
            // Only fakeId, fakeMap and fakeChallengeType go through the constructor; the rest are
            // set by the object initializer after construction.
            result = new Challenge(
                new ChallengeData(
                    this.fakeId,
                    this.fakeMap,
                    this.fakeChallengeType
                ) {
                    assassinCar = this.fakeAssassinCar,
                    assassinRatioStart = this.fakeAssassinRatioStart,
                    bonusIncrement = this.fakeBonusIncrement,
                    bonusTarget = this.fakeBonusTarget,
                    carsOnRoadIncreaseTimerNormal = this.fakeCarsOnRoadIncreaseTimer,
                    carsOnRoadInitial = this.fakeCarsOnRoadInitial,
                    events = this.fakeEvents,
                    goals = this.fakeGoals,
                    injectionTimer = this.fakeInjectionTimer,
                    multiCarInjectionChance = this.fakeMultiInjectionChance,
                    name = this.fakeName,
                    order = this.fakeOrder,
                    speedFactor = this.fakeSpeedFactor,
                    timer = this.fakeTime,
                    world = this.fakeWorld,
                    useSpecificCars = this.fakeAvailableCars,
                    roadsPrefabName = this.fakeRoadPrefabName,
                    propsPrefab = this.fakePropsPrefabName
                },
                new MissionPlayerData()
            );
        }

        return result;
    }
}
