/*
 * A named dialog for control help that logs a line before passing the single-string Show on to the
 * base class.
 */
using UnityEngine;

public class TutorialControls : DialogHelper 
{
	public UILabel labelStop;
	public UILabel labelAccelerate;
	
	void Awake ()
    {
        AddToDictionary();
    }
    void Start ()
    {
        Init();
    }
    
    protected override void Show (string text, DialogType type, DialogResponseDelegate callback)
    {
    	Debug.Log("Showing control help");
    	
    	base.Show(text, type, callback);
    }
}
