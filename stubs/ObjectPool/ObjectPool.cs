// Stand-in for the community "ObjectPool" script (a component on the game's object-pool prefab): hands out pooled
// copies of its prefabs by prefab name, making a new copy when none is pooled, and takes objects back deactivated
// under the pool.
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
	public static ObjectPool instance;

	public GameObject[] objectPrefabs = new GameObject[0];

	Dictionary<string, List<GameObject>> pooledObjects = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		List<GameObject> pooled;
		if (pooledObjects.TryGetValue(objectType, out pooled))
		{
			while (pooled.Count > 0)
			{
				GameObject go = pooled[pooled.Count - 1];
				pooled.RemoveAt(pooled.Count - 1);
				if (go == null)
					continue;
				go.transform.parent = null;
				go.SetActive(true);
				return go;
			}
		}
		if (onlyPooled)
			return null;
		foreach (GameObject prefab in objectPrefabs)
		{
			if (prefab != null && prefab.name == objectType)
			{
				GameObject go = (GameObject)Instantiate(prefab);
				go.name = objectType;
				return go;
			}
		}
		return null;
	}

	public void PoolObject(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.parent = transform;
		List<GameObject> pooled;
		if (!pooledObjects.TryGetValue(obj.name, out pooled))
			pooledObjects[obj.name] = pooled = new List<GameObject>();
		if (!pooled.Contains(obj))
			pooled.Add(obj);
	}
}
