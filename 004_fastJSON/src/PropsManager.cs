/*
 * Turns a JSON array of Prop records into spawned vehicles. Each record's carType selects a car
 * definition, a pooled object is fetched for it, and the vehicle is initialised before the
 * record's position, rotation and damage data are applied.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class Prop {
	public string carType;
	public double[] pos;
	public double rot;
	public double dam;
}

public class PropsManager : MonoBehaviour {
	public static PropsManager ins;
	List<Prop> props;
	
	void Awake () {
		ins = this;
	}

	public void Init (string strProps) {
		// A null string is replaced by an empty one before it is handed to the parser.
		if (strProps == null) {
			strProps = string.Empty;
		} 
		try {
			props = JsonMapper.ToObject<List<Prop>>(strProps);
		} catch (Exception e) {
			Debug.Log("Error while parsin props: " + strProps);
			Debug.Log(e.Message);
			Debug.Log(e.StackTrace);
		}

		// Does nothing when there is no list or the list is empty.
		if (props == null || props.Count == 0) {
			return;
		}
		
		foreach (Prop prop in props) {
			CarDefinition def = CarDefinitionMaster.GetCarDefById(prop.carType);
			// Records with an unknown car id, or with no pooled object for the prefab, are skipped
			// one at a time.
			if (def == null) {
				continue;
			}
			GameObject go = ObjectPool.instance.GetObjectForType(def.data.prefabName, false);
			if (go == null) {
				continue;
			}
			var car = go.GetComponent<BaseVehicle>();
			car.Init(null, def.data);
			((Car)car).ApplyProp(prop);
		}
	}

	public void OnGameOver () {
	}
}
