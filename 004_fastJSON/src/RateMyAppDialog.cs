/*
 * Asks the player, in two steps, whether they will rate the app. A Yes to the first question opens
 * the store review page. A No reuses the same dialog to offer feedback by e-mail. Either way, the
 * callback given to Show runs and the bottom object is turned back on.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dialog/Rate My App Dialog")]
public class RateMyAppDialog : DialogHelper 
{
    private static RateMyAppDialog ins;
    public UILabel title;
    public GameObject bottom;
    private VoidDelegate callbackRate;

    #region INITIALIZATION
    void Awake ()
    {
        ins = this;
        AddToDictionary();
    }
    void Start ()
    {
        Init();
    }
    protected override void Init()
    {
        base.Init();
    }
    #endregion
    #region PUBLIC STATIC METHODS
    public static void Show (VoidDelegate callback)
    {
    	ins.bottom.SetActive(false);
    	ins.callbackRate = callback;
    	ins.title.text = I2.Loc.ScriptLocalization.RateMyApp_Part1_Title;
    	string text = I2.Loc.ScriptLocalization.RateMyApp_Part1_Message;
    	string btnYes = I2.Loc.ScriptLocalization.RateMyApp_Part1_Yes;
    	string btnNo = I2.Loc.ScriptLocalization.RateMyApp_Part1_No;
        // The captions go to the Yes and No buttons; the empty OK caption replaces the OK label,
        // but YESNO keeps that button hidden.
        ins.Show(new string[]{text,string.Empty, btnYes, btnNo}, DialogType.YESNO, DoYouWantToRateCallback, false, 0);
    }
    /// <summary>
    /// Runs from DialogManager after the first question has slid out, so calling Show here opens
    /// the second question as a new dialog.
    /// </summary>
    public static void DoYouWantToRateCallback (DialogResponse response)
    {
    	if(response == DialogResponse.NO)
        {
        	ins.title.text = I2.Loc.ScriptLocalization.RateMyApp_Part2_Title;
	        string text = I2.Loc.ScriptLocalization.RateMyApp_Part2_Message;
	    	string btnYes = I2.Loc.ScriptLocalization.RateMyApp_Part2_Yes;
	    	string btnNo = I2.Loc.ScriptLocalization.RateMyApp_Part2_No;
            ins.Show(new string[]{text,string.Empty, btnYes, btnNo}, DialogType.YESNO, DoYouWantToCommentCallback, false, 0);
        }
        else
        {
        	// Any answer other than NO counts as agreeing to rate.
        	WP8Goodies.Application.ReviewAppInMarket();
        	PlayerData.i.hasRated = true;
        	AnalyticsComponent.AskedToRateGame(true, false);
        	ins.callbackRate();
        	ins.bottom.SetActive(true);
        }
    }
    /// <summary>
    /// Marks the player as rated only when they agree to write; the e-mail subject is formatted
    /// with the store string.
    /// </summary>
    public static void DoYouWantToCommentCallback (DialogResponse response)
    {
    	if(response==DialogResponse.NO)
        	AnalyticsComponent.AskedToRateGame(false, false);
        else
        {
        	AnalyticsComponent.AskedToRateGame(false, true);
        	PlayerData.i.hasRated = true;
        	
        	WP8Goodies.Sharing.ComposeEmail(StringExtensions.Format( I2.Loc.ScriptLocalization.RateMyApp_Email_Subject, AppSettings.StoreString),
        					 I2.Loc.ScriptLocalization.RateMyApp_Email_Body,
        					 I2.Loc.ScriptLocalization.RateMyApp_Email_To,
        					 "", "");
        }
        ins.bottom.SetActive(true);
        ins.callbackRate();
    }
    #endregion
}//-
