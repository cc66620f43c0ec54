/*
 * Angel vehicle that shows an aura gizmo sized by its power, loops a song while present and moves
 * its body onto the creeps layer. Its injection is tuned from the challenge bonus settings minus
 * the power's discount.
 */
using UnityEngine;

public class Angelmobile : Car
{
    public static readonly TriggeredInjection triggeredInjection = new TriggeredInjection("v-angel", StatType.CAR_SAVED, true, InitInjector, false);

    public override void Init(RoadSegment segment, CarSpec data)
    {
        base.Init(segment, data);
        selectGizmo.Show(GetAuraSize(this.powerValues));
        SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.angelSong, 0.5f, 1f, true, true);
        ChangeBodyLayer(LayerMask.NameToLayer("Creeps Body"));
    }

    public override void BeingDeleted()
    {
        base.BeingDeleted();

        SolvaRaAudioManager.Stop(SolvaRaAudioManager.ins.angelSong);
    }

    /// <summary>
    /// Empty override, so drift detected during movement has no effect on this car.
    /// </summary>
    protected override void NotInExpectedPosition()
    {

    }

    private static void InitInjector(TriggeredInjection inject)
    {
        PowerData pData = PowerDataMaster.GetOwnedPowerFromProgressionBySubId(inject.carDef.data.powerId);

        // Example: a bonusTarget of 10 and a discount of 2 give a trigger amount of 8, which then
        // grows by bonusIncrement with each trigger.
        inject.triggeringAmount = GameSetup.chal.data.bonusTarget - GetDiscount(pData);
        inject.eachTriggerIncrease = GameSetup.chal.data.bonusIncrement;
    }

    public static float GetAuraSize(PowerData data)
    {
        return data.value1;
    }

    public static float GetDiscount(PowerData data)
    {
        return data.value2;
    }
}
