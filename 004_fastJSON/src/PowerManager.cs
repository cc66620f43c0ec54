/*
 * Gates use of the double-tap power through a static method that relies on the single instance
 * saved in Awake. During play, a call uses up one owned unit; if none is owned, the simulation
 * pauses and a yes/no dialog offers a trip to the power store.
 */
using UnityEngine;
using I2.Loc;

public class PowerManager : MonoBehaviour
{
    private static PowerManager ins;
    private Item doubleTap;

    // Use this for initialization
    void Awake () 
	{
        ins = this;
    }

    // Use this for initialization
    void Start () 
	{
        // The item is read in Start, so the static method below must not run before this instance
        // has started.
        doubleTap = ItemMaster.DOUBLE_TAP;
    }

    public static bool UseDoubleTapIfPossible()
    {
        if(SceneGameManager.i.state != GameState.PLAYING)
            return false;

        if(ins.doubleTap == null)
            return false;

        if(!ins.doubleTap.unlocked)
            return false;

        if(ins.doubleTap.owned)
        {
            // This owned branch is the only path that returns true.
            ins.doubleTap.pd.Remove(1);
            return true;
        }
        else
        {
            // The simulation stays paused until the dialog callback resumes it, whichever answer
            // is given.
            SceneGameManager.i.PauseSimulation();
            DialogHelper.ShowDialog("2tap", new string[]{ ScriptLocalization.Dialog_2Tap_NoMore, null, ScriptLocalization.Dialog_ButtonYes, ScriptLocalization.Dialog_ButtonNo }, DialogType.YESNO, delegate(DialogResponse response) {
                SceneGameManager.i.ResumeSimulation();

                if(response == DialogResponse.YES)
                    SceneTransitions.ToStore(SceneGameManager.i, ItemGroup.POWER);
            }, false, -1f, true);
            return false;
        }
    }
}
