/*
 * Plain data holder describing one save slot: its name, timestamp, number and scene.
 */
using UnityEngine;

public class SaveGameInfo {
    public string name;
    public string timeStamp;
    public int saveNum;
    public string sceneName;
    public int sceneNum;
}
