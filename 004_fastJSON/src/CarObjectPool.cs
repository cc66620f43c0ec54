using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the inactive cars of each car id for reuse. At start it builds CarSpec.pooledInstances cars
/// of every car from the ObjectPool prefab named by CarSpec.prefabName.
/// </summary>
public class CarObjectPool : MonoBehaviour
{
	public static CarObjectPool instance;

	Dictionary<string, List<BaseVehicle>> pooled = new Dictionary<string, List<BaseVehicle>>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		foreach (CarDefinition def in CarDefinitionMaster.allCarsList)
		{
			for (int n = CountObjectInPoolForType(def.data.carId); n < def.data.pooledInstances; n++)
			{
				BaseVehicle car = Create(def.data);
				if (car == null)
					break;
				PoolObject(car);
			}
		}
	}

	BaseVehicle Create(CarSpec spec)
	{
		if (string.IsNullOrEmpty(spec.prefabName))
			return null;

		GameObject go = ObjectPool.instance.GetObjectForType(spec.prefabName, false);
		if (go == null)
			return null;

		BaseVehicle car = go.GetComponent<BaseVehicle>();
		car.type = spec.carId;
		return car;
	}

	List<BaseVehicle> ListFor(string carId)
	{
		List<BaseVehicle> list;
		if (!pooled.TryGetValue(carId, out list))
		{
			list = new List<BaseVehicle>();
			pooled[carId] = list;
		}
		return list;
	}

	/// <summary>
	/// A pooled car of this id, made active. When none is left a new one is built only if the car
	/// may spawn more or onlyPooled is false; else null.
	/// </summary>
	public BaseVehicle GetObjectForType(string carId, bool onlyPooled)
	{
		List<BaseVehicle> list = ListFor(carId);
		BaseVehicle car = null;
		if (list.Count > 0)
		{
			car = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
		{
			CarDefinition def = CarDefinitionMaster.GetCarDefById(carId);
			if (def == null || (onlyPooled && !def.data.canSpawnMore))
				return null;
			car = Create(def.data);
			if (car == null)
				return null;
		}

		car.transform.parent = null;
		car.gameObject.SetActive(true);
		return car;
	}

	public void PoolObject(BaseVehicle car)
	{
		List<BaseVehicle> list = ListFor(car.type ?? string.Empty);
		car.gameObject.SetActive(false);
		car.transform.parent = transform;
		if (!list.Contains(car))
			list.Add(car);
	}

	public int CountObjectInPoolForType(string carId)
	{
		return ListFor(carId).Count;
	}
}
