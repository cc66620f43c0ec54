/*
 * Builds a challenge's scene from Resources prefabs: three map layers, a road system and optional
 * props, in that order. Map prefab names start with a prefix picked by the map enum's integer
 * value.
 */
using System;
using UnityEngine;

public class SceneResources 
{
    /// <summary>
    /// Indexed by (int)LevelData.Level, so the order must follow the enum; a map value of 14 or
    /// more throws IndexOutOfRangeException.
    /// </summary>
    private static string[] levelPrefabPrefixNames = new string[] {"downtown", "freeway", "interchange", "mainstreet", "newyork", "rio", "river", "roundabout", "sanfrancisco", 
                                                                        "pukulani",         "telc",         "club",         "flatts",         "fargo"};

    public static void LoadChallengeResources(Challenge challenge)
    {
        LoadLayers(challenge.data.map);
        LoadRoads(challenge);
        LoadProps(challenge);
    }

    public static void LoadLayers(LevelData.Level map)
    {
        GameObject parent = GameObject.Find("layers");
        int levelIndex = (int)map;
        // For a prefix such as "rio" this loads "rio_bottom", "rio_middle" and "rio_top"; the new
        // instances exist before the old layers are removed.
        GameObject bottom = UnityEngine.Object.Instantiate(Resources.Load(levelPrefabPrefixNames[levelIndex] + "_bottom")) as GameObject;
        bottom.name = "bottom layer";
        GameObject middle = UnityEngine.Object.Instantiate(Resources.Load(levelPrefabPrefixNames[levelIndex] + "_middle")) as GameObject;
        middle.name = "middle layer";
        GameObject top = UnityEngine.Object.Instantiate(Resources.Load(levelPrefabPrefixNames[levelIndex] + "_top")) as GameObject;
        top.name = "top layer";

        while(parent.transform.childCount > 0)
        {
	        GameObject gameObject = parent.transform.GetChild(0).gameObject;
	        // Destroy only takes effect at the end of the frame, so the child is unparented first;
	        // otherwise childCount would never drop and the loop would not end.
	        gameObject.transform.parent = null;
	        UnityEngine.Object.Destroy(gameObject);
        }

        bottom.transform.parent = parent.transform;
        middle.transform.parent = parent.transform;
        top.transform.parent = parent.transform ;
    }

    public static void LoadRoads(Challenge chal)
    {
        // A RoadSystem already in the scene is kept and nothing is loaded.
        if(UnityEngine.Object.FindObjectOfType(typeof(RoadSystem)) != null)
        {
            return;
        }

        GameObject roads = null;

        if (!string.IsNullOrEmpty(chal.data.roadsPrefabName))
        {
            try
            {
                string rdsPrefabName = chal.data.roadsPrefabName;
                // A missing prefab makes Instantiate throw, which is caught and logged; a loaded
                // object that is not a GameObject gives null. Either way the map default follows.
                roads = UnityEngine.Object.Instantiate(Resources.Load(rdsPrefabName)) as GameObject;
            }
            catch(Exception e)
            {
                Debug.LogError("Cannot load road system '" + chal.data.roadsPrefabName + "' for challenge '" + chal.data.challengeId + "' on map " + chal.data.map + ". Using default variant. " + e.Message);
            }
        }

        if(roads == null)
        {
            int levelIdx = (int)chal.data.map;
            // The default name is "roads_" plus the prefix, for example "roads_rio".
            roads = UnityEngine.Object.Instantiate(Resources.Load("roads_" + levelPrefabPrefixNames[levelIdx])) as GameObject;
        }
        roads.name = "road system";
    }

    public static void LoadProps(Challenge chal)
    {
        GameObject props = null;

        if (!string.IsNullOrEmpty(chal.data.propsPrefab))
        {
            try
            {
                // Props have no fallback: on failure only an error is logged and the scene gets
                // none.
                props = UnityEngine.Object.Instantiate(Resources.Load(chal.data.propsPrefab)) as GameObject;
            }
            catch(Exception e)
            {
                Debug.LogError("Cannot load props '" + chal.data.propsPrefab + "' for challenge '" + chal.data.challengeId + "' on map " + chal.data.map + ". Using no props. " + e.Message);
            }
        }
    }
}
