using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region DialogManager CLASS
public class DialogManager : MonoBehaviour
{
    //Singleton reference to the DialogManager
    private static DialogManager ins;

    //Camera to disable when the dialogs aren't being shown anymore
    //All the dialogs use the same camera
    //This way we'll avoid needing to have 10 cameras only for dialogs
    public Camera uiCamera;

    //Stuff used internally
    private static Stack<DialogHelper> dialogs;

    #region MONOBEHAVIORS
    void Awake ()
    {
        ins = this;
        dialogs = new Stack<DialogHelper>();
    }
    #endregion
    #region PUBLIC STATIC METHODS
    public static void OnCallIn (DialogHelper dialog)
    {
        // Dialogs are tracked as a stack. Dismissal always pops the most recently shown one.
        dialogs.Push(dialog);
        if(ins.uiCamera != null)
            ins.uiCamera.gameObject.SetActive(true);
    }
    public static void OnDialogDismissed (DialogResponse response)
    {
        // Popped before the callback runs, so a callback that opens a new dialog pushes it cleanly
        // and keeps the camera active.
        DialogHelper top = dialogs.Pop();
        if(top.callback!=null)
            top.callback(response);

        // The shared camera turns off only when the last dialog closes.
        if(dialogs.Count <= 0 && ins.uiCamera != null)
            ins.uiCamera.gameObject.SetActive(false);
    }
    /// <summary>
    /// Is there currently a dialog visible?
    /// </summary>
    /// <returns>Returns TRUE if there's a dialog</returns>
    public static bool IsDialogVisible ()
    {
        return dialogs.Count > 0;
    }
    public static int VisibleDialogCount ()
    {
        return dialogs.Count;
    }
    /// <summary>
    /// Dismiss current dialog. If it's an ALERT dialog, it will just close, if it's a YESNO dialog, it will act as if you refused
    /// </summary>
    public static void DismissDialog ()
    {
        if(!IsDialogVisible())
            return;

        // The OnButton handlers pop it later, through CallOut.
        DialogHelper top = dialogs.Peek();	//Don't remove it from the stack
        switch (top.type) {
        // Dialogs with no buttons, such as those still waiting on delayed buttons, cannot be
        // dismissed this way.
        case DialogType.NONE:

            break;
        case DialogType.ALERT:
        default:
            top.OnButtonOk();
            break;
        case DialogType.YESNO:
            top.OnButtonNo();
            break;
        }
    }
    #endregion

}//-
#endregion
