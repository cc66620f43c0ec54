using UnityEngine;

public class LevelEditor : MonoBehaviour {

    GameObject streetLayers;

    int index = 0;
    string[] levelPrefabPrefixNames = { "downtown", "freeway" };

    // Use this for initialization
    void Start () {
        streetLayers = GameObject.Find("layers");
    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Cycles between the prefix list entries and replaces the three street layers with the new
    /// set.
    /// </summary>
    void OnSwitch()
    {
        ++index;

        if (index >= levelPrefabPrefixNames.Length)
            index = 0;

        // New layers are loaded before the old ones are cleared, so a failed load still leaves the
        // old set removed.
        GameObject t = Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[index] + "_bottom")) as GameObject;
        GameObject t2 = Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[index] + "_middle")) as GameObject;
        GameObject t3 = Instantiate(Resources.Load("levels/layers/" + levelPrefabPrefixNames[index] + "_top")) as GameObject;
        

        // delete all layers
        while (streetLayers.transform.childCount > 0)
        {
            GameObject go = streetLayers.transform.GetChild(0).gameObject;

            // Detached before Destroy because Destroy takes effect at frame end; without this
            // childCount never drops and the loop does not end.
            go.transform.parent = null;
            Destroy(go);
        }

        // full in from this prefab type
        t.transform.parent = streetLayers.transform;
        t2.transform.parent = streetLayers.transform;
        t3.transform.parent = streetLayers.transform;

        // redo the positions of the visual effects
        VisualEffectManager.Reset();
    }
}
