/*
 * Ambulance car that loops a siren from its first swipe until it crashes or is deleted. It scores
 * a power-defined amount in save challenges, and its triggered injection uses a fixed trigger
 * amount read from the owned power data.
 */
using UnityEngine;

public class Ambulance : Car
{
    public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection("ambulance", StatType.CARS_SEEN, false, InitInjector, true);

    public AudioClip ambulanceSiren;

    public override void Init(RoadSegment segment, CarSpec data)
    {
        base.Init(segment, data);
    }

    /// <summary>
    /// In a save challenge the score is powerValues.value2 truncated to an int, so 2.9 gives 2; any
    /// other challenge scores 1.
    /// </summary>
    public override int GetScoreValue()
    {
        return GameSetup.IsSave() == true ? (int)this.powerValues.value2 : 1;
    }

    public override void Accelerate()
    {
        base.Accelerate();
        SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.ambulanceSiren, 1f, 1f, true, true);
    }

    public override void BeingDeleted()
    {
        base.BeingDeleted();

        SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.ambulanceSiren);
    }

    public override void Crash()
    {
        base.Crash();

        SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.ambulanceSiren);
    }

    private static void InitInjector(TriggeredInjection inject)
    {
        PowerData pData = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);

        // An eachTriggerIncrease of zero keeps the trigger amount the same from one injection to
        // the next.
        inject.triggeringAmount = Ambulance.GetInjectionTimer(pData);
        inject.eachTriggerIncrease = 0f;
    }

    public static float GetInjectionTimer(PowerData data)
    {
        return data.value1;
    }

    public static float GetTimeExtension(PowerData data)
    {
        return data.value2;
    }
}
