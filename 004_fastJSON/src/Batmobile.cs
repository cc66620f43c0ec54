/*
 * Batmobile that adds its own sound to the base swipe and always leaves night-mode skid marks,
 * with no vehicle-type check.
 */
using UnityEngine;

public class Batmobile : Car
{
    public override void Accelerate()
    {
        base.Accelerate();
        SolvaRaAudioManager.Play(SolvaRaAudioManager.ins.batmobileAccelerate);
    }

    protected override void AddSkidMarks()
    {
        VisualEffectManager.i.Show(VisualEffectType.NightModeRoadMarks, transform.position + transform.TransformDirection(carForward * -0.2f), transform.rotation, VisualEffectGroup.RoadMarks);
    }
}
