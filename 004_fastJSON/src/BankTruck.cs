/*
 * Bank truck that drops coins along its path at a distance interval taken from its power data,
 * using a second interval while it runs above its intrinsic speed. It also exposes a coin count
 * for explosions, and its injection trigger amount is drawn at random between two power values.
 */
using UnityEngine;

public class BankTruck : Car
{
    public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection("v-bank", StatType.CARS_SEEN, true, InitInjector, true);

    protected float lastCoinDropDistance;
    static float timer;

    public override void Init(RoadSegment segment, CarSpec data) {
        base.Init(segment,data);
        lastCoinDropDistance = 0f;
    }

    protected override void UpdateVehicle() {
        base.UpdateVehicle();

        // value4 applies only while current speed exceeds intrinsic speed; otherwise value3 sets
        // the spacing.
        float distance = (this.scalarVelocity > this.intrinsicScalarSpeed) ? GetDistanceFast(this.powerValues) : GetDistanceSlow(this.powerValues);

        // Example: covered 12, last drop at 9 and an interval of 3 give one drop and move the mark
        // to 12; only one drop happens per frame, even if the gap spans several intervals.
        if(totalDistanceCovered - lastCoinDropDistance >= distance) {
            InGameCashManager.DropBankTruckCoin(transform.position, (int)GetCoinsPerDrop(this.powerValues));
            this.lastCoinDropDistance = totalDistanceCovered;  
        }
    }

    public int GetCoinsPerExplosion()
    {
        return (int)GetCoinsPerExplosion(this.powerValues);
    }

    private static void InitInjector(TriggeredInjection inject)
    {
        PowerData pData = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);

        // The float overload of Random.Range picks any value between value1 and value2.
        inject.triggeringAmount = Random.Range(BankTruck.GetMinTimer(pData),BankTruck.GetMaxTimer(pData));
        inject.eachTriggerIncrease = 0f;
    }

    public static float GetMinTimer(PowerData data)
    {
        return data.value1;
    }

    public static float GetMaxTimer(PowerData data)
    {
        return data.value2;
    }

    public static float GetDistanceSlow(PowerData data)
    {
        return data.value3;
    }

    public static float GetDistanceFast(PowerData data)
    {
        return data.value4;
    }

    public static float GetCoinsPerExplosion(PowerData data)
    {
        return data.value5;
    }

    public static float GetCoinsPerDrop(PowerData data)
    {
        return data.value6;
    }
}
