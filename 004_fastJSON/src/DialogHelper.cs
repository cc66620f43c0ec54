/*
 * Runs a set of named, slide-in message dialogs with an OK button or Yes/No buttons. Each instance
 * registers under its dialogName in a static dictionary, finds its label and button children in
 * Init and hides itself. The static AlertDialog and ShowDialog look a dialog up by name and call
 * Show, which fills the label and captions and picks the visible buttons. CallIn then pushes the
 * dialog onto DialogManager's stack and slides it in, and CallInDone starts the typed-text and
 * delayed-button coroutines. A button press stores the response and runs CallOut, which slides the
 * dialog out, hides it and lets DialogManager pop the top dialog and call its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region DialogHelper CLASS & ENUMS
public class DialogHelper : MonoBehaviour
{
    /// <summary>
    /// Seconds of real time between revealed characters in SlowText, about 28 characters a second;
    /// a frame reveals at most one character, so a low frame rate slows the text further.
    /// </summary>
    private const float TEXT_SPEED = 0.035f;
    /// <summary>
    /// Shared by every DialogHelper subclass and keyed by dialogName; Dictionary.Add throws if a
    /// second dialog registers under the same name.
    /// </summary>
    private static Dictionary<string, DialogHelper> dicDialogs;
    protected UILabel 		message;
    protected Transform 	tButtonOK, tButtonNo, tButtonYes;
    public 	  string 		dialogName;
    public 	  bool 			slowText;
    public	  float 		delayButtons;
    
    /// <summary>
    /// Full message that SlowText reveals; it is set only when Show runs with slowText on.
    /// </summary>
    private   string 		messageText;
    /// <summary>
    /// Button style held back while a positive delayButtons hides every button; DelayedButtons
    /// applies it later.
    /// </summary>
    private	  DialogType	delayedButtonStyle;
   
    public	  DialogType	type;
    public 	  DialogResponseDelegate	callback;
    private static int		stack;
    private   DialogResponse	response;
    /// <summary>
    /// Realtime stamp of the last revealed character; it carries over between dialogs, so the first
    /// character of a new message usually appears in the first frame.
    /// </summary>
    private   float			lastTextBitShown;
    private   float			delayButtonStartTime;
    
    #region MUNO
    static DialogHelper ()
    {
        dicDialogs = new Dictionary<string,DialogHelper>();
    }
    #endregion
    
    #region MONOBEHAVIORS (OVERRIDE ONES)
    void Awake ()
    {
        AddToDictionary();
    }   
    /// <summary>
    /// Subclasses that declare their own Awake call this themselves, so the dialog can be reached
    /// by name from the static show methods.
    /// </summary>
    protected void AddToDictionary ()
    {
        dicDialogs.Add(dialogName, this);
    }
    void Start ()
    {
        Init();
    }
    void OnDestroy ()
    {
        // Unregisters by name, so that a later instance with the same name can register without
        // Add throwing.
        dicDialogs.Remove(dialogName);
    }
    #endregion

    #region INITIALIZATION
    /// <summary>
    /// Transform.Find returns null for a missing child, so any button may stay null, and Show and
    /// SetStyle check each one. Deactivating the object at the end means every dialog starts hidden
    /// until Show turns it on.
    /// </summary>
    protected virtual void Init ()
    {
    	if(transform.Find("text")!=null)
    		message = transform.Find("text").GetComponent<UILabel>();
    		
        tButtonOK = transform.Find("button ok");
        tButtonYes = transform.Find("button yes");
        tButtonNo = transform.Find("button no");
        gameObject.SetActive(false);
    }
    #endregion
    
    #region PUBLIC METHODS
    /// <summary>
    /// Each button handler stores its response before starting CallOut, because CallOut passes that
    /// stored value to DialogManager once the slide-out has finished.
    /// </summary>
    public virtual void OnButtonYes ()
    {
    	SolvaRaAudioManager.PlayButton();
        response = DialogResponse.YES;
        StartCoroutine(CallOut());
    }
    
    public virtual void OnButtonNo ()
    {
    	SolvaRaAudioManager.PlayButton();
        response = DialogResponse.NO;
        StartCoroutine(CallOut());
    }
    
    public virtual void OnButtonOk ()
    {
    	SolvaRaAudioManager.PlayButton();
        response = DialogResponse.OK;
        StartCoroutine(CallOut());
    }
    #endregion
    
    #region PROTECTED METHODS

    /// <summary>
    /// Wraps the single string as the message, with no button captions and the default slow-text,
    /// delay and animation values.
    /// </summary>
    protected virtual void Show (string text, DialogType type, DialogResponseDelegate callback)
    {
        Show(new string[]{text}, type, callback);
    }
    /// <summary>
    /// text[0] is the message; text[1], text[2] and text[3] are the captions for the OK, Yes and No
    /// buttons.
    /// </summary>
    protected virtual void Show (string[] text, DialogType type, DialogResponseDelegate callback, bool slowText = false, float delayButtons = -1, bool animateIn = true)
    {   
    	this.slowText = slowText;
    	this.delayButtons = delayButtons;
        this.callback = callback;
        
        gameObject.SetActive(true);
        
        if(message != null && text!=null)
        {
        	// With slowText on, the label starts empty and SlowText fills it in after the
        	// slide-in.
        	if(!slowText)
            	message.text = text[0];
            else
            {
            	message.text = string.Empty;
            	messageText = text[0];
            }
        }
            
        // A caption is applied only when its index exists, the entry is not null and the button
        // has a DialogButton; for example {msg, null, "Sure"} keeps the OK caption and changes
        // only the Yes caption.
        if(text.Length > 1 && text[1]!=null && tButtonOK != null && tButtonOK.GetComponent<DialogButton>()!=null)
            tButtonOK.GetComponent<DialogButton>().SetText(text[1]);
        if(text.Length > 2 && text[2]!=null && tButtonYes != null && tButtonYes.GetComponent<DialogButton>()!=null)
            tButtonYes.GetComponent<DialogButton>().SetText(text[2]);
        if(text.Length > 3 && text[3]!=null && tButtonNo != null && tButtonNo.GetComponent<DialogButton>()!=null)
            tButtonNo.GetComponent<DialogButton>().SetText(text[3]);
        
        // A positive delay hides every button now and stores the requested style; with
        // delayButtons 1, the buttons appear about a second after the slide-in completes.
        if(delayButtons > 0)
        {
        	delayedButtonStyle = type;
        	SetStyle(DialogType.NONE);
        }
        else
        	SetStyle(type);
        	
       	CallIn(callback, animateIn);
    }
    
    /// <summary>
    /// The stored type is what DialogManager.DismissDialog reads to choose between OK and No; a
    /// style not listed in the switch leaves the buttons as they were.
    /// </summary>
    protected void SetStyle (DialogType type)
    {
        this.type = type;
        switch (type) {
        case DialogType.ALERT:
            if(tButtonOK!=null)
                tButtonOK.gameObject.SetActive(true);
            if(tButtonNo!=null)
                tButtonNo.gameObject.SetActive(false);
            if(tButtonYes!=null)
                tButtonYes.gameObject.SetActive(false);
            break;
        case DialogType.YESNO:
            if(tButtonOK!=null)
                tButtonOK.gameObject.SetActive(false);
            if(tButtonNo!=null)
                tButtonNo.gameObject.SetActive(true);
            if(tButtonYes!=null)
                tButtonYes.gameObject.SetActive(true);
            break;
        case DialogType.NONE:
            if(tButtonOK!=null)
                tButtonOK.gameObject.SetActive(false);
            if(tButtonNo!=null)
                tButtonNo.gameObject.SetActive(false);
            if(tButtonYes!=null)
                tButtonYes.gameObject.SetActive(false);
            break;
        }
    }
    
    /// <summary>
    /// Pushing onto DialogManager's stack also turns the shared UI camera on. The animated path
    /// slides in from the right screen edge to the centre over 0.4 s and calls CallInDone at the
    /// end; the other path places the dialog directly and calls CallInDone at once.
    /// </summary>
    public void CallIn (DialogResponseDelegate callback, bool animate)
    {
    	this.callback = callback;
    	DialogManager.OnCallIn(this);
    	if(animate)
    	{
    		float w = MenuGameManager.SCREEN_WIDTH;
    		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(w, 0,transform.position.z), new Vector3(0, 0,transform.position.z), EZAnimation.circOut, 0.4f, 0, null, CallInDone);
    	}
    	else
    	{
    		gameObject.transform.localPosition = new Vector3(0,0,transform.position.z);
    		CallInDone(null);
    	}
    }
    public virtual void CallInDone (EZAnimation anim)
    {
		// Both coroutines are started by name because CallOut stops them with
		// StopCoroutine(string), which only reaches coroutines started that way.
		StartCoroutine("SlowText");
    	StartCoroutine("DelayedButtons");
    }
    /// <summary>
    /// Stops the text typing and the button delay, slides the dialog off to the left, and waits the
    /// same 0.4 s as the animation before hiding it. DialogManager then pops the top of its stack
    /// and calls that dialog's callback with the stored response.
    /// </summary>
    public IEnumerator CallOut ()
    {
    	StopCoroutine("SlowText");
    	StopCoroutine("DelayedButtons");
    	
    	float width = MenuGameManager.SCREEN_WIDTH;
    	AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(0,0,transform.position.z), new Vector3(-width, 0,transform.position.z), EZAnimation.circIn, 0.4f, 0, PreCallOut, null);
    	yield return new WaitForSeconds(0.4f);
    	gameObject.SetActive(false); 
    	DialogManager.OnDialogDismissed(response);
    }
    /// <summary>
    /// Passed to the slide-out animation call; subclasses override it to hide their extra parts.
    /// </summary>
    public virtual void PreCallOut(EZAnimation anim)
    {
    }
    
    /// <summary>
    /// Because it measures Time.realtimeSinceStartup, the text keeps typing while Time.timeScale is
    /// 0.
    /// </summary>
    private IEnumerator SlowText ()
    {
    	if(!slowText || message==null || messageText == null)
    		yield break;
    		
    	message.text = string.Empty;
    	while(message.text.Length<messageText.Length)
    	{
    		if(Time.realtimeSinceStartup - lastTextBitShown > TEXT_SPEED)
    		{
    			lastTextBitShown = Time.realtimeSinceStartup;
    			message.text = messageText.Substring(0, message.text.Length+1);
    		}
    		yield return null;
    	}
    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, unlike SlowText, so a lowered timeScale stretches the
    /// button delay.
    /// </summary>
    private IEnumerator DelayedButtons ()
    {
    	if(delayButtons <= 0)
    		yield break;
    		
    	yield return new WaitForSeconds(delayButtons);
    	SetStyle(delayedButtonStyle);
    }
    #endregion
    
    #region PUBLIC STATIC METHODS
    /// <summary>
    /// An unknown name is ignored here, whereas ShowDialog throws for it.
    /// </summary>
    public static void AlertDialog (string name, string text, DialogResponseDelegate callback = null)
    {
        if(!dicDialogs.ContainsKey(name))
            return;
            
        dicDialogs[name].Show(text, DialogType.ALERT, callback);
    }
    
    public static void ShowDialog (string name, string text, DialogType type, DialogResponseDelegate callback = null, 
    							   bool slowText = false, float buttonDelay = -1)
    {
        if(!dicDialogs.ContainsKey(name))
            throw new UnityException("Dialog doesn't exist");
            
        dicDialogs[name].Show(new string[] {text}, type, callback, slowText, buttonDelay);
    }
    public static void ShowDialog (string name, string[] text, DialogType type, DialogResponseDelegate callback = null,
                                   bool slowText = false, float buttonDelay = -1, bool animateIn=true)
    {
        if(!dicDialogs.ContainsKey(name))
            throw new UnityException("Dialog doesn't exist");
        dicDialogs[name].Show(text, type, callback, slowText, buttonDelay, animateIn);
    }
    #endregion

}//-
#endregion

#region DialogSelectShowroomCar
/// <summary>
/// Singleton dialog for choosing a car; it does not register by name and reports through its own
/// two-argument delegate.
/// </summary>
public class DialogSelectShowroomCar : DialogHelper
{
	public delegate void DialogSelectShowroomCarResponseDelegate (DialogResponse response, CarDefinition selectedCar);

    private static DialogSelectShowroomCar ins;
    private bool exited;

    private DialogSelectShowroomCarResponseDelegate selectResponse;

    void Awake ()
    {
        ins = this;
    }
    void Start ()
    {
        Init();
    }
    public static void Show (DialogSelectShowroomCarResponseDelegate callback)
    {
    	ins.exited = false;
        ins.gameObject.SetActive(true);
        ins.selectResponse = callback;
        ins.CallIn(ins.Response, true);
    }
    /// <summary>
    /// Passed to CallIn as the DialogManager callback, so it runs after every slide-out; it reports
    /// NO with no car only when the dialog closed without CarSelected.
    /// </summary>
    protected void Response (DialogResponse response)
    {
    	if(!exited)
        	ins.selectResponse(DialogResponse.NO, null);
    }
    /// <summary>
    /// Reports OK with the car at once and sets exited, so when the slide-out ends and Response
    /// runs, no second report is made.
    /// </summary>
    public static void CarSelected (CarDefinition carDef)
    {            
        ins.StartCoroutine(ins.CallOut());
        ins.selectResponse(DialogResponse.OK, carDef);
        ins.exited = true;
    }
}
#endregion
