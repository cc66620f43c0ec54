/*
 * Shows tutorial and objective dialogs as coroutines that wait until the player dismisses them. A
 * static flag is cleared when a dialog opens and set by OnButtonOK, which every dialog gets as its
 * callback, so each coroutine checks it once per frame until it flips. Cases with nothing to show
 * set the flag directly, so the wait ends at once. The static methods reach dialogs and coroutines
 * through the instance saved in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;

public class TutorialManager : MonoBehaviour
{
    public delegate void TutorialCallback();
    private static TutorialManager ins;
    private TutorialCallback callback;
    
    /// <summary>
    /// ShowTutorial and ShowUnlockText share this flag, so only one of their waits should run at a
    /// time.
    /// </summary>
    private static bool tutorialComplete;

    void Awake() {
        ins = this;
    }

    void Start() {
    }

    void Update()
    {
    }

    public static IEnumerable<Item> GetAvailableTutorialsOnStart(Challenge c)
    {
        // Keeps unlocked items whose tutorial is not yet shown and that are marked for start,
        // where the mode mask shares a bit with the challenge type: a mask of 6 with type 2 gives
        // 2, so the item is kept, while type 1 gives 0, so it is dropped. Results are in ascending
        // priority order. Nothing here marks a tutorial as shown.
        return ItemMaster.dicUnlockables.Values.Cast<Item>().Where(i => i.unlocked && !i.pd.tutorialShown && i.data.showTutorialOnStart && (i.data.unlockValidModes & (int)c.type) != 0).OrderBy(i => i.data.tutorialPriority);
    }

    public static IEnumerator ShowTutorial(Item i, Vector3 position)
    {
        // A null item yields nothing, so the coroutine ends at once.
        if (i != null) {
            tutorialComplete = false;
            var chal = GameSetup.chal;
            Debug.Log("Showing tutorial: " + i.id);
            switch(i.data.itemId) {
            case "controls":
                DialogHelper.ShowDialog("controls tutorial", string.Empty, DialogType.ALERT, ins.OnButtonOK, false, 1);
                break;
            case "double-tap":
                DialogHelper.ShowDialog("double-tap tutorial", string.Empty, DialogType.ALERT, ins.OnButtonOK, false, 2);
                break;
            case "insurance-certificate":
                NewSomethingDialog.Show(new Vector3(100, 100, 100), ScriptLocalization.Tutorial_Gift_Insurance.Format(i.data.amountToGive), "certificate", 1, 1, true, ins.OnButtonOK);
                break;
            case "ufo":
                NewSomethingDialog.Show(UFOButton.ins.gameObject.transform.position, ScriptLocalization.Tutorial_Gift_UFO.Format(i.data.amountToGive), null, 1, 1, true, ins.OnButtonOK);
                break;
            case "mode-crash":
                // The objective texts read goals[0], so the challenge needs at least one goal.
                ObjectiveDialog.Show(chal, ScriptLocalization.Objective_Crash.Format(chal.data.goals[0], chal.data.timer), null, ins.OnButtonOK);
                break;
            case "mode-survival":
                ObjectiveDialog.Show(chal, ScriptLocalization.Objective_Survival.Format(chal.data.goals[0]), null, ins.OnButtonOK);
                break;
            case "mode-destroy":
                var targetType = CarDefinitionMaster.GetCarDefById(chal.data.assassinCar);
                // If no car definition matches, no dialog opens and the flag is set so the wait
                // below does not hang.
                if(targetType != null)
                    ObjectiveDialog.Show(chal, ScriptLocalization.Objective_Destroy.Format(chal.data.goals[0], targetType.data.name), targetType.data.spriteName, ins.OnButtonOK);
                else
                    tutorialComplete = true;
                break;
            case "mode-assassin":
                var targetType2 = CarDefinitionMaster.GetCarDefById(chal.data.assassinCar);
                if(targetType2 != null)
                    ObjectiveDialog.Show(chal, ScriptLocalization.Objective_Assassin, targetType2.data.spriteName, ins.OnButtonOK);
                else
                    tutorialComplete = true;
                break;
            case "mode-save":
                var text = string.Empty;
                // Challenge play fills in the goal count, and any other mode uses the endless text
                // with no number.
                if(GameSetup.playMode == PlayMode.CHALLENDGE)
                    text = ScriptLocalization.Objective_Save.Format(chal.data.goals[0]);
                else
                    text = ScriptLocalization.Objective_Endless_Save;
                ObjectiveDialog.Show(chal, text, null, ins.OnButtonOK);
                break;
            // Ids with no dialog count as complete at once.
            default:
                tutorialComplete = true;
                break;
        }

            // Each yield of null waits one frame before the flag is checked again.
            while(!tutorialComplete)
                yield return null;

            Debug.Log("Showing tutorial " + i.id + " completed");
        }
    }

    public static IEnumerator ShowUnlockText(string text)
    {
        tutorialComplete = false;
        Debug.Log("Tutorial: " + text);
        NewSomethingDialog.Show(new Vector3(10000, 10000, 10000), text, string.Empty, 1, 2, false, ins.OnButtonOK);
        while(!tutorialComplete)
            yield return null;
    }

    /// <summary>
    /// The response is ignored, so any button ends the current wait.
    /// </summary>
    public void OnButtonOK(DialogResponse response)
    {
        tutorialComplete = true;
    }
    public static void ShowInsurance(DialogResponseDelegate callback, Item itemInsurance)
    {
        // The insurance coroutine runs on this instance, so Awake must have run first.
        ins.StartCoroutine(InsuranceDialog.ins.ShowInsurance_(callback));
    }
}
