using UnityEngine;

/// <summary>
/// Watches one player stat and asks the scene to inject a given car each time the stat has grown by
/// about triggeringAmount past the last target. Each trigger grows that step by
/// eachTriggerIncrease. InitChallenge must run before Update, since it loads the stat and the car.
/// </summary>
public class TriggeredInjection {
	bool resetOnNewChallenge;
	float targetAmount;
	public float eachTriggerIncrease;
	public float triggeringAmount;
	Stat stat;
	StatType statType;
	string type;
	public CarDefinition carDef;
	bool inject;
	bool adjustFirstInjection;
	public delegate void TriggerInjectionInitDelegate(TriggeredInjection injection);
	TriggerInjectionInitDelegate triggeringAmountDel;
	int countInitCalls;
	public TriggeredInjection ( string type, StatType statType, bool resetOnNewChallenge, TriggerInjectionInitDelegate triggerDel, bool adjustFirstInjection) {
		this.type = type;
		this.adjustFirstInjection = adjustFirstInjection;
		this.statType = statType;
		this.triggeringAmountDel = triggerDel;
		this.resetOnNewChallenge = resetOnNewChallenge;
		countInitCalls = 0;
	}

	void SetTarget() {
		// The target is the current total plus 80 to 120 percent of the step: a total of 50 with a
		// step of 10 gives 58 to 62.
		targetAmount = stat.totalValue + triggeringAmount*Random.Range(0.8f,1.2f);
	}

	public void InitChallenge() {
		carDef = CarDefinitionMaster.GetCarDefById(type);
		stat = PlayerData.i.GetStat(statType);
		// The delegate runs before SetTarget, so any change it makes to this object's public step
		// fields shapes the first target.
		triggeringAmountDel.Invoke(this);
		inject = false;
		if (resetOnNewChallenge || countInitCalls == 0) {
			SetTarget();
		}
		if (resetOnNewChallenge && adjustFirstInjection) {
			// With a step of 10, a target of 60 becomes 55, so the first car comes after about
			// half a step.
			targetAmount -= triggeringAmount/2.0f;
			Debug.Log("Adjusting first car of the level targetAmount to: " + targetAmount);
		}
		countInitCalls++;
	}

	public void Update () {
		if (stat.totalValue >= targetAmount) {
			inject = true;
			triggeringAmount += eachTriggerIncrease;
			SetTarget();
		}
		// inject stays true until InjectCar succeeds, so a refused injection is retried every
		// frame.
		if (inject && SceneGameManager.i.InjectCar(carDef)) {
			inject = false;
		}
	}

	public bool IsValid() {
		if (carDef == null) {
			carDef =  CarDefinitionMaster.GetCarDefById(type);
		}
		if (! carDef.pd.collected) return false;
		if (carDef.data.mode == CarMode.save || carDef.data.mode == CarMode.both) {
			if (GameSetup.IsSave()) {
				return true;
			}
		}
		if (carDef.data.mode == CarMode.crash || carDef.data.mode == CarMode.both) {
			if (GameSetup.IsCrash()) {
				return true;
			}
		}
		return false;


	}
}
