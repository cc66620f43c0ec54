/*
 * Per-mission counters and a force-unlock flag, built by a parameterless constructor.
 */
using UnityEngine;

public class MissionPlayerData {

    public int starsEarned;
    public int bestScore;
    public bool forceUnlocked;
    public int nbTimesPlayed;

    public MissionPlayerData() {

    }
}
