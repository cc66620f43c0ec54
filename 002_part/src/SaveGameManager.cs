using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

[RequireComponent(typeof(SaveGameManagerHelper))]
[ExecuteInEditMode]
public class SaveGameManager : MonoBehaviour {
	private bool restoredGame = false;
	private bool initialized = false;
	private static SaveGameManager s_Instance = null;

	
	public delegate string AssetPathHelperDelegate(UnityEngine.Object o);
	/// <summary>
	/// Called while scanning prefab names to get the asset path of each prefab.
	/// </summary>
	public AssetPathHelperDelegate getAssetPath;
    public delegate void FinishedLoadingDelegate();
	
	int statIndex = 0;
	int dynIndex = 0;
	int persistIndex = 0;
	float oldTimeScale;

    /// <summary>
    /// should we save/load on save/load in this level?
    /// </summary>
    public GameDataSaver[] saveObjs = new GameDataSaver[0];
    ArrayList dynamicSaveObjs = new ArrayList(); //needs to be arraylist cause we create new objects on the fly
    ArrayList dynChildren = new ArrayList(); //needs to be arraylist cause we create new objects on the fly
    /// <summary>
    /// objects that should be saved no matter what scene they're in
    /// </summary>
    ArrayList persistentSaveObjs = new ArrayList();
    /// <summary>
    /// Objects registered with a specific string ID. Will be handled in
    /// the same way as saveObjs, except index is pulled from the string.
    /// </summary>
    List<GameDataSaver> objsWithString = new List<GameDataSaver>();

	/// <summary>
	/// Returns the Singleton instance of SaveGameManager
	/// </summary>
	/// <value>The instance.</value>
	public static SaveGameManager instance
	{
		// Falls back to a scene search when nothing registered in Awake; outside play mode in the
		// editor it creates a manager so saves can be prepared ahead of time.
		get {
			if (s_Instance == null){
				s_Instance = FindObjectOfType(typeof(SaveGameManager)) as SaveGameManager;
				//create it in editor mode and unpause to allow saving ahead of time in editor
				if (s_Instance == null && Application.isEditor && !Application.isPlaying) {
					GameObject go = new GameObject("Save Game Manager");
					s_Instance = go.AddComponent(typeof(SaveGameManager)) as SaveGameManager;
				}
			}
			return s_Instance;
		}
	}

    /// <summary>
    /// Returns true if the SaveGameManager singleton has been created.
    /// use instance instead to create the instance AND get a reference
    /// to it. Only use this if you know it's already been created (E.g.,
    /// it's usually created at the start of the game, but a non game
    /// object like a button should check instance first before sending
    /// a message).
    /// </summary>
    /// <returns><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</returns>
    public static bool Exists()
    {
        return s_Instance != null;
    }

    void Awake()
    {
        // A second manager leaves the existing instance in place and does not destroy itself.
        if (s_Instance != null)
        {
            //a save game manager already exists
        }
        else
        {
            s_Instance = this;
        }
    }
	
	void Start () {
	}

	/// <summary>
	/// Do these checks on the first LateUpdate, just to give all components
	/// a chance to be created and register their GameDataSavers.
	/// </summary>
	void LateUpdate() {
		// Runs once, on the first LateUpdate, so every component's Start has had a chance to
		// register its saver first.
		if (!initialized) {
			FinishStarting();
		}
	}

	/// <summary>
	/// Final bout of init stuff.
	/// </summary>
	void FinishStarting() {
		ScanSceneForPersistentSavables();
		// Loading happens before initialized is set, so callbacks queued through
		// CallWhenDoneLoading run only after restored state and references are in place.
		if (SaveGameMaster.saveGameLoaded) {
			Load (SaveGameMaster.GetActiveProfile(),SaveGameMaster.saveGameNum);
		}

		initialized = true;
		CallLoadDelegateQueue();
	}

    /// <summary>
    /// Save this game and refresh the list of valid prefabs.
    /// </summary>
    public void Save(string profile, int saveNum)
    {
        oldTimeScale = Time.timeScale;
        // Time is frozen while saving so no object moves between being saved and the next; the old
        // scale is put back at the end.
        Time.timeScale = 0;

		CallSaveDelegateQueue();
        //refresh lists of save objects and update prefab names
        PrepareList();

        //save static objects
        statIndex = 0;
        dynIndex = 0;
        persistIndex = 0;

        if (saveObjs != null)
		{
            for (statIndex = 0; statIndex < saveObjs.Length; statIndex++)
            {
				// Static objects are keyed by their array position, so saves stay valid only while
				// the order of saveObjs is the same on save and load.
				saveObjs[statIndex].Save(profile,saveNum,statIndex.ToString());
            }
		}

		if (objsWithString != null) {
			foreach (GameDataSaver obj in objsWithString) {
				obj.Save(profile,saveNum,obj.saveReplacementID);
			}
		}
        //save dynamic objects
        for (int i = 0; i < dynamicSaveObjs.Count; i++)
        {
            if (((GameDataSaver)dynamicSaveObjs[i]) != null)
            {
                ((GameDataSaver)dynamicSaveObjs[i]).Save(profile, saveNum, "dyn" + dynIndex);
                dynIndex++;
            }
        }
        //save persistent objects all over again
        string persistPrefix = profile + "." + saveNum + ".";
        for (persistIndex = 0;persistIndex<persistentSaveObjs.Count;persistIndex++)
        {
            string persName = persistPrefix + ((GameDataSaver)persistentSaveObjs[persistIndex]).gameObject.name;
            // Records each persistent object's name under its position; the object itself is keyed
            // by its GameObject name, so two persistent objects with the same name share keys.
            PlayerPrefs.SetString(persistPrefix + "named" + persistIndex, persName);
            ((GameDataSaver)persistentSaveObjs[persistIndex]).Save(profile,saveNum,((GameDataSaver)persistentSaveObjs[persistIndex]).gameObject.name);
        }

        Time.timeScale = oldTimeScale;
    }

    /// <summary>
    /// Must be called after static prefab scan. Loads both static and dynamic objects.
    /// Note for some reason, this was originally inside of the Start() - if things aren't
    /// working try moving it back.
    /// </summary>
    public void Load(string profile, int saveNum)
    {


        // All keys for one save start with "profile.saveNum.", e.g. profile "p1" slot 2 gives
        // "p1.2.dyn0.name".
        string prefix = profile + "." + saveNum + ".";
        statIndex = 0;
        dynIndex = 0;
        persistIndex = 0;
		// Clearing the flag first stops a later scene start from loading the same save again.
		SaveGameMaster.UnsetSaveGameLoadedFlag();
		
		//Signifies that this save game has been parsed by the save game manager.
		restoredGame = true;

        oldTimeScale = Time.timeScale;
        Time.timeScale = 0;

        PrepareList();

        //load stat objects
        if (saveObjs != null)
		{
            for (statIndex = 0; statIndex < saveObjs.Length; statIndex++)
            {
				// An object with a replacement ID is read under that ID rather than its position.
				if (!string.IsNullOrEmpty(saveObjs[statIndex].saveReplacementID)){
					saveObjs[statIndex].Load(profile, saveNum,saveObjs[statIndex].saveReplacementID);
				} else {
                	saveObjs[statIndex].Load(profile, saveNum, statIndex.ToString());
				}
            }
		}

		if (objsWithString != null) {
			foreach (GameDataSaver obj in objsWithString) {
				obj.Load(profile,saveNum,obj.saveReplacementID);
			}
		}
        //load dyns
        dynIndex = 0;
        bool finishedDynamicInstantiation = false;
        // Reads dyn0, dyn1, ... until a key is missing; an unknown prefab name is skipped but
        // still advances the index.
        while (!finishedDynamicInstantiation)
        {
            string prefPrefix = prefix + "dyn" + dynIndex + ".";
            if (PlayerPrefs.HasKey(prefPrefix + "name"))
            {
                string name = PlayerPrefs.GetString(prefPrefix + "name");
                Debug.Log(name);

                GameObject go = GetPrefabByName(name);
                if (go != null)
                {
                    go = (GameObject)Instantiate(go);
                    GameDataSaver sg = (GameDataSaver)go.GetComponent(typeof(GameDataSaver));
                    sg.Load(profile, saveNum, "dyn" + dynIndex);
                    // Start is called directly so the restored clone applies its loaded state
                    // straight away instead of waiting for the next frame.
                    sg.Start();
                }

                dynIndex++;
            }
            else
            {
                finishedDynamicInstantiation = true;
            }
        }

        //load persist objects
        persistIndex = 0;
        // After RemoveAt the index still advances, so the entry that moved into the removed slot
        // is skipped for this load.
        while (persistIndex < persistentSaveObjs.Count)
        {
            if (persistentSaveObjs[persistIndex] != null)
            {
                ((GameDataSaver)persistentSaveObjs[persistIndex]).Load(profile,saveNum,((GameDataSaver)persistentSaveObjs[persistIndex]).gameObject.name);
            }
            else
            {
                persistentSaveObjs.RemoveAt(persistIndex);
            }
            persistIndex++;
        }

		// Runs last, once every static, dynamic and persistent saver exists, so GUID lookups can
		// find clones made above.
		ResolveReferences();

        Time.timeScale = oldTimeScale;
    }

    ///Returns the prefab corrisponding to this name; used to pull in prefabs for restoring objects
    ///that no longer exist.
    protected GameObject GetPrefabByName(string name)
    {
		Debug.Log ("get 1");
        // Names are filled by ScanPrefabNames and match prefabs by position; a null or missing
        // name returns null.
        if (prefabNames == null)
            return null;
		Debug.Log ("get 2 - "+prefabNames.Length);
        for (int i = 0; i < prefabNames.Length; i++)
        {
            if (prefabNames[i] == name)
            {
                return prefabs[i];
            }
        }
		Debug.Log ("get 3");

        return null;
    }

    /////////// helper functions

    /// <summary>
    /// Returns true if the given save game exists. A profile string is
    /// provided to look in a different profile.
    /// </summary>
    public static bool SaveGameExists(string profile,int saveNum)
    {
        return PlayerPrefs.HasKey(profile + "." + saveNum + ".keyExists");
    }



    //////// list management functions ///////

    public void AddDynamicChildren(ArrayList children)
    {
        dynChildren.AddRange(children);
    }

    /// <summary>
    /// Add a save object which the manager will call Save() and Load() on during those
    /// events.
    /// </summary>
    /// <param name="o">reference to a save object</param>
    /// <returns>index of the object in the list of save objects</returns>
    public int AddSaveObject(GameDataSaver o)
    {
        // Registration is by replacement ID first, then "(Clone)" name, then the static array;
        // returned indices are 1-based, and 0 means the saver was destroyed as a duplicate.
        if (!string.IsNullOrEmpty(o.saveReplacementID)) {
            return AddSaveObjectByString(o);
        }

        if (IsDynamic(o))
        {
            int dynIdx = AddDynamicSaveObject(o);
            return dynIdx;
        }

        //make sure object isn't added twice as you never know which
        //order stuff will be called in
        for (int i = 0; i < saveObjs.Length; i++)
        {
            if (saveObjs[i] == o)
            {
                return i + 1;
            }
        }

        if (saveObjs.Length < 1)
        {
            saveObjs = new GameDataSaver[1];
            saveObjs[0] = o;
            return 1;
        }

        //add to the array if theres already a null slot at the end, otherwise
        //resize it to fit.
        else
        {
            // A trailing null slot, left behind by RemoveSaveObject, is reused before the array
            // grows.
            if (saveObjs[saveObjs.Length - 1] == null)
            {
                saveObjs[saveObjs.Length - 1] = o;
                return saveObjs.Length;
            }
            else
            {
                for (int i = 0; i < saveObjs.Length; i++)
                {
					//this game object already has a registered saver
					if (saveObjs[i].gameObject == o.gameObject){
						// A second saver on a GameObject that already has one is destroyed and
						// given 0.
						DestroyImmediate(o);
						return 0;
					}
                }
                GameDataSaver[] tmp = saveObjs;
                saveObjs = new GameDataSaver[saveObjs.Length + 1];
                tmp.CopyTo(saveObjs, 0);
                saveObjs[saveObjs.Length - 1] = o;
                return saveObjs.Length;
            }
        }
    }
    protected int AddDynamicSaveObject(GameDataSaver o) {
        for (int i = 0;i<dynamicSaveObjs.Count;i++)
        {
            if (dynamicSaveObjs[i].Equals(o)) return i + 1;
        }

        o.IsDynamic = true;
        dynamicSaveObjs.Add(o);
        return dynamicSaveObjs.Count;
    }

    protected int AddSaveObjectByString(GameDataSaver o) {
        for (int i = 0;i<objsWithString.Count;i++)
        {
            if (objsWithString[i].Equals(o)) return i + 1;
        }

        objsWithString.Add(o);
        return objsWithString.Count;
    }

    /// <summary>
    /// Updates lists of save objects and dynamically created objects
    /// </summary>
    protected void ScanSceneForPersistentSavables()
    {
        //find objects added to this scene that have GameDataSavers
        bool found = false;
        // Savers not already in saveObjs become persistent, unless their name marks them as
        // runtime clones.
        UnityEngine.Object[] savers = GameObject.FindObjectsOfType(typeof(GameDataSaver));
        for (int i=0;i<savers.Length;i++)
        {
            found = false;
            for (int j = 0; j < saveObjs.Length;j++ )
            {
                if (saveObjs[j] == ((GameDataSaver)savers[i]))
                {
                    found = true;
                    break;
                }
            }
            //this saver doesn't exist in our list, add it to the list of
            //persistent saves
            if (!found)
            {
                if (IsDynamic((GameDataSaver)savers[i]))
                    AddDynamicSaveObject((GameDataSaver)savers[i]);
                else
                    persistentSaveObjs.Add((GameDataSaver)savers[i]);
            }
        }
    }

    protected bool IsDynamic(GameDataSaver o)
    {
        // Unity names instantiated copies "Name(Clone)", so this suffix is what marks a saver as
        // spawned at runtime.
        return o.CapturedName.EndsWith("(Clone)");
    }

    public void RemoveSaveObject(GameDataSaver o)
    {
        //look in our saveable list
        for (int i = 0; i < saveObjs.Length; i++)
        {
            if (saveObjs[i] == o)
            {
                //remove this save object since it's no longer enabled
                saveObjs[i] = null;
                PrepareList();
                return;
            }
        }
        
        //look for it in dynamic objects, it is probably being destroyed
        dynamicSaveObjs.Remove(o);
    }

    /// <summary>
    /// Trim the array so we don't have a bunch of nulls floating around
    /// </summary>
    protected void PrepareList()
    {
        

        if (saveObjs!=null)
        {
            ArrayList t = new ArrayList();
            for (int i = 0;i<saveObjs.Length;i++)
            {	
			
				GameDataSaver g = saveObjs[i];
				if (g != null && g.gameObject != null){
					// Every listed saver gets a GUID before save, since references are stored and
					// resolved by GUID.
					if (g.ObjGUID == System.Guid.Empty){
		                g.ObjGUID = System.Guid.NewGuid();
					}
                	t.Add(g);
				}
            }
            saveObjs = (GameDataSaver[])t.ToArray(typeof(GameDataSaver));
        }
        for (int i=0;i<dynamicSaveObjs.Count;i++)
        {
            GameDataSaver g = (GameDataSaver)dynamicSaveObjs[i];

            if (g == null)
            {
                // i steps back after RemoveAt, so the entry that moves into slot i is checked too.
                dynamicSaveObjs.RemoveAt(i--);
            }
			else if (g.gameObject == null){
				dynamicSaveObjs.RemoveAt(i--);
			} else {
				if (g.ObjGUID == System.Guid.Empty){
					g.ObjGUID = System.Guid.NewGuid();
				}
			}
        }
        for (int i = 0; i < persistentSaveObjs.Count; i++)
        {
            GameDataSaver g = (GameDataSaver)persistentSaveObjs[i];
            if (g == null)
            {
                persistentSaveObjs.RemoveAt(i--);
            }
			else if (g.gameObject == null){
				persistentSaveObjs.RemoveAt(i--);
			} else {
				if (g.ObjGUID == System.Guid.Empty){
					g.ObjGUID = System.Guid.NewGuid();
				}
			}
        }
    }


    //////// resource loading functions ///////

    protected string ExtractPrefabNameFromPath(string path)
    {
        // For "Assets/Prefabs/Bullet.prefab", last is 15 and end is 21, giving "Bullet".
        int last = path.LastIndexOf('/')+1;
        int end = path.LastIndexOf(".prefab");
        string name = path.Substring(last,end - last);
        return name;
    }

    protected void ScanPrefabNames()
    {
        // Asset paths come only through this delegate, so without it prefabNames keeps its old
        // contents.
        if (getAssetPath == null) return;
        if (prefabs == null)
            prefabs = new GameObject[0];
        // prefabNames is rebuilt to match prefabs by index; null prefabs leave a null name.
        prefabNames = new string[prefabs.Length];

        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i] != null)
			{
				prefabNames[i] = ExtractPrefabNameFromPath(
                    (getAssetPath.Invoke(prefabs[i]))
                    );
            }
        }
    }



    [HideInInspector]
    public string[] prefabNames = new string[0];
    /// <summary>
    /// prefabs needed to restore objects in memory (projectiles, etc)
    /// </summary>
    public GameObject[] prefabs = new GameObject[0];

    public EZReferenceID GetGOEZRef(GameObject go) {
        if (go == null) return new EZReferenceID();

        GameDataSaver saver = (GameDataSaver)go.GetComponent(typeof(GameDataSaver));
        if (saver == null) return new EZReferenceID();
        // A GameObject reference uses component index 0.
        return new EZReferenceID(saver.ObjGUID, 0);
    }
    public EZReferenceID GetComponentEZRef(Component c) {
        if (c == null) return new EZReferenceID();
        GameDataSaver saver = (GameDataSaver)c.gameObject.GetComponent(typeof(GameDataSaver));
        if (saver == null) return new EZReferenceID();
        return new EZReferenceID(saver.ObjGUID, saver.GetComponentIndex(c));
    }
    protected GameDataSaver FindObjectByGUID(System.Guid guid) {
        //search dynamic objects first
        for (int i = 0; i < dynamicSaveObjs.Count; i++) {
            // Dynamic objects are searched first, then dynamic children, static and persistent;
            // the first GUID match wins.
            if (((GameDataSaver)dynamicSaveObjs[i]).ObjGUID == guid)
                return (GameDataSaver)dynamicSaveObjs[i];
        }
        for (int i = 0; i < dynChildren.Count; i++) {
            if (((GameDataSaver)dynChildren[i]).ObjGUID == guid)
                return (GameDataSaver)dynChildren[i];
        }
        for (int i = 0; i < saveObjs.Length;i++) {
            if (saveObjs[i].ObjGUID == guid)
                return saveObjs[i];
        }
        for (int i = 0; i < persistentSaveObjs.Count; i++) {
            if (((GameDataSaver)persistentSaveObjs[i]).ObjGUID == guid)
                return (GameDataSaver)persistentSaveObjs[i];
        }
        return null;
    }

    public bool RestoredGame
    {
		get
		{return restoredGame;}
	}


    public bool Initialized
    {
        get
        { return initialized; }
    }

    /// <summary>
    /// Return the percentage that the loading was fulfilled. A value of 50 means that half the stuff
    /// was loaded so far.
    /// </summary>
    /// <returns></returns>
    public float GetProgress() {

		if (saveObjs == null || dynamicSaveObjs == null || persistentSaveObjs == null) return 0;
        int total = saveObjs.Length+dynamicSaveObjs.Count+persistentSaveObjs.Count;
        if (total == 0) return 0;
        // Example: 10 static, 5 dynamic and 5 persistent with indexes 10, 5 and 0 gives 100 * 15 /
        // 20 = 75.
        return 100f * (statIndex + dynIndex + persistIndex) / total;
    }

    /////////// load after delegate queue
    ArrayList loadDelegateQueue = new ArrayList();

    /// <summary>
    /// Attach a delegate to be called after the loading is done, we have to do this
    /// in a delegate queue since we can't satisfy the constructor dependencies otherwise
    /// because the references don't exist yet.
    /// </summary>
    /// <param name="del"></param>
    public void CallWhenDoneLoading(FinishedLoadingDelegate del) {

        //if save manager already did its init, just call the func directly
        //since it won't be triggered automatically
        if (initialized)
            del.Invoke();
        else
            loadDelegateQueue.Add(del);
    }

    /// <summary>
    /// Call the stuff in the delegate queue
    /// </summary>
    protected void CallLoadDelegateQueue()
    {
        // Delegates run in the order they were added; the queue is cleared afterwards so each runs
        // once.
        for (int i = 0; i < loadDelegateQueue.Count; i++)
        {
            ((FinishedLoadingDelegate)loadDelegateQueue[i]).Invoke();
        }
        loadDelegateQueue.Clear();
    }




    //////// code to run in editor to make it easier to set up
    public void OnDrawGizmos()
    {
        // Runs in the editor whenever gizmos draw, keeping the list trimmed and prefab names
        // current without entering play mode.
        PrepareList();
        ScanPrefabNames();
    }

    public delegate void SavePrepDelegate();
    ArrayList saveDelegateQueue = new ArrayList();
    public void CallBeforeSave(SavePrepDelegate del)
    {
        saveDelegateQueue.Add(del);
    }

    /// <summary>
    /// Call the stuff in the delegate queue
    /// </summary>
    protected void CallSaveDelegateQueue()
    {
        // Unlike the load queue, this one is never cleared, so every registered delegate runs
        // before each save.
        for (int i = 0; i < saveDelegateQueue.Count; i++)
        {
            ((SavePrepDelegate)saveDelegateQueue[i]).Invoke();
        }
    }

    // Editor-assigned references need to be linked up again once it's
    // known that all the saveable components have been instantiated.
    // This is done by enqueuing the references in the order they're called 
    // in, and then linking up the references after "FinishedStarting"
    // is called.
    protected struct REF_QUEUE_ITEM {
        public object member;
        public EZReferenceID[] IDs;
        public object component;
    }
    protected ArrayList refQueue = new ArrayList();
    public void AddEZRef(object field, EZReferenceID id, object comp) {
        REF_QUEUE_ITEM item = new REF_QUEUE_ITEM();
        item.member = field;
        item.IDs = new EZReferenceID[1] { id };
        item.component = comp;
        refQueue.Add(item);
    }

    public void AddEZRefArray(object field, string[] ids, object comp) {
        REF_QUEUE_ITEM item = new REF_QUEUE_ITEM();
        item.member = field;
        item.component = comp;
        item.IDs = new EZReferenceID[ids.Length];
        for (int i = 0; i < item.IDs.Length; i++) {
            item.IDs[i] = new EZReferenceID(ids[i]);
        }
        refQueue.Add(item);
    }

 

    protected void ResolveReferences() {
        REF_QUEUE_ITEM item;
        GameDataSaver go;
        object newRef;
        bool isArray = false;
        ArrayList objs = new ArrayList();
        for (int i = 0; i < refQueue.Count; i++) {
            item = (REF_QUEUE_ITEM)refQueue[i];
            isArray = false;
            objs.Clear();

            // member is either a FieldInfo or a PropertyInfo; any other type fails the cast.
            if (item.member is FieldInfo) {
                isArray = ((FieldInfo)item.member).FieldType.IsArray;
            } else {
                isArray = ((PropertyInfo)item.member).PropertyType.IsArray;
            }

            for (int j = 0; j < item.IDs.Length; j++) {
                go = FindObjectByGUID(item.IDs[j].objGUID);
                if (go == null)
                    continue;

                newRef = go.GetComponentAt(item.IDs[j].componentIndex);
                if (newRef == null)
                    continue;
                objs.Add(newRef);
            }
            
            // When no ID resolves, the member keeps its current value.
            if (objs.Count < 1)
                continue;

            //ugh! must be a better way to get the runtime type off an array
            System.Type t;
            // The element type is the member's own, so a typed array (e.g. a Light[] field) gets an
            // array of that type; every resolved element must be of it.
            t = (item.member is FieldInfo ? ((FieldInfo)item.member).FieldType : ((PropertyInfo)item.member).PropertyType).GetElementType();
            

            if (item.member is FieldInfo) {
                if (isArray)
                    ((FieldInfo)item.member).SetValue(item.component, objs.ToArray(t));
                else
                    ((FieldInfo)item.member).SetValue(item.component, objs[0]);
            } else {
                if (isArray)
                    ((PropertyInfo)item.member).SetValue(item.component, objs.ToArray(t), null);
                else
                    ((PropertyInfo)item.member).SetValue(item.component, objs[0], null);
            }

            
        }
    }
}
