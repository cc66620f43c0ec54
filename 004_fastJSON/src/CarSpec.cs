/*
 * Plain data record for one car's tuning, spawning, unlock rules and presentation. It builds debug
 * strings and looks up a localized name and description.
 */
using I2.Loc;
using System;

public class CarSpec
{
	private const string dash = "-";
	private const string underscore = "_";

	public float baseSpeed;
	public float speedRange;
	public float accelerationFactor;
	public string prefabName;
	public bool canSpawnMore;
	public int pooledInstances;
	public string carId;
	public float damageReductionFactor;
	public float crashThreshold;
	public float explosionRadiusFactor;
	public float explosionDamageFactor;
	public float explosionForceFactor;
	public float explosionThreshold;
	public int mode;
	public string description;
	public int parkingNumber;
	public float spriteScale;
	public string name;
	public string set;
	public string tags;

	public BodySize bodySize;
	public UsageRarity usageRarity;
	public InjectionType injectionType;

	public bool startsUnlocked;
	public int retentionUnlockSeq;
	public string levelUnlock;
	public int starsUnlock;
	public string statUnlock;
	public int statUnlockValue;
	public bool collectible;
	public bool hasTutorial;
	public string spriteName;
	public string powerId;

	public CarSpec(){
	
	}

	public string ToStringShowroomSpec(){	
		return carId+" -- "+parkingNumber+" -- "+spriteScale;
	}

	public string ToStringFullSpec(){
		// carId appears twice in this string, the second time labelled itemId.
		return carId+" - "+bodySize+" - baseSpeed: "+baseSpeed+" - speedRange: "+speedRange+" - prefab: "+prefabName+" - itemId: "+carId
		+" - damRed: "+damageReductionFactor+" - crashThreshold: "+crashThreshold+" - expRad: "+explosionRadiusFactor+" - expDam: "+explosionDamageFactor+
		" - expForce: "+explosionForceFactor+" - expThreshold "+explosionThreshold;
	}

	/// <summary>
	/// The key is "Car_Name_" plus the car id with dashes turned into underscores, so "v-red"
	/// becomes "Car_Name_v_red". If the lookup gives null or empty, the raw name field is used
	/// instead.
	/// </summary>
	public string localizedCarName{
		get{
			string s = ScriptLocalization.Get("Car_Name_"+carId.Replace(dash, underscore));
			if(string.IsNullOrEmpty(s))
				s = name;
			return s;
		}
	}

	/// <summary>
	/// Uses the same key scheme with the "Car_Desc_" prefix, but has no fallback, so a missing
	/// entry comes back as whatever the lookup returns.
	/// </summary>
	public string localizedDescription{
		get{
			string s = ScriptLocalization.Get("Car_Desc_"+carId.Replace(dash, underscore));
			return s;
		}
	}
}
