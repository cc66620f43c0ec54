/*
 * Offers an insurance at the end of a game, either by spending an owned insurance certificate or
 * by buying the insurance pack in-app. IsAvailable decides whether to offer it at all.
 * ShowInsurance_ shows the one-time tutorial, picks Certificate or Purchase mode, builds the
 * localized message and opens a Yes/No dialog whose final answer goes to the game callback. In
 * Purchase mode, Yes starts the store purchase and hides the buttons; the purchase handlers only
 * cache new text and a new style, and LateUpdate applies them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using fastJSON;

[AddComponentMenu("Scripts/Dialog/Insurance Dialog")]
public class InsuranceDialog : DialogHelper 
{
	public enum DialogMode
	{
		Certificate,
		Purchase,
	}
	public static InsuranceDialog ins;
	/// <summary>
	/// Static and set by ShowInsurance_; it decides what Yes does.
	/// </summary>
	private static DialogMode mode;
	public GameObject angel;
	public GameObject devil;
	
	private DialogResponseDelegate gameCallback;

	/// <summary>
	/// The pack bought when Yes is pressed in Purchase mode.
	/// </summary>
	private IAPItem iapInsurance;

    /// <summary>
    /// Text and style from the purchase handlers, waiting for LateUpdate to apply them.
    /// </summary>
    private DialogType cachedType;
    private string cachedText;
    private bool cachedResponseDialog;

	/// <summary>
	/// Declares its own Awake, so it registers itself by name and also sets the static instance
	/// that ShowInsurance_ uses.
	/// </summary>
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
    
    /// <summary>
    /// Returns true when a certificate is owned, or when the pack exists, the store is ready (or
    /// the game runs in the editor) and the run is Infinite or the score beats a tenth of the goal.
    /// For example, a goal of 500 needs a score above 50. If the certificate item is missing, it
    /// returns false.
    /// </summary>
    public static bool IsAvailable (int score, int goal)
	{		
		Item insuranceCertificate = ItemMaster.GetItemById("insurance-certificate");
		IAPItem iapInsurance = IAPItemMaster.GetStoreItemById("insurance-pack");
		
		bool credit = false;
		
		if(insuranceCertificate != null)
		{
			if(insuranceCertificate.pd.quantity > 0)
				credit = true;
			else 
			{
				if(iapInsurance != null)
				{
					if(GameStore_Controller.ins.IsReady() || Application.isEditor)
						credit = GameSetup.playMode == Mode.Infinite || score > goal*0.1f;
				}
			}
		}
		
		return credit;
	}
    /// <summary>
    /// The tutorial runs while the dialog is active but parked off screen at the right edge. The
    /// paths that show nothing wait one frame before answering NO.
    /// </summary>
    public IEnumerator ShowInsurance_ (DialogResponseDelegate callback)
    {
    	this.gameCallback=callback;
   		Item insuranceCertificate = ItemMaster.GetItemById("insurance-certificate");
		if(insuranceCertificate != null)
		{
			
			if(!insuranceCertificate.pd.tutorialShown)
			{
				gameObject.SetActive(true);
				gameObject.transform.position = new Vector3(MenuGameManager.SCREEN_WIDTH, 0, transform.position.z);
				yield return StartCoroutine(TutorialManager.ShowTutorial(insuranceCertificate, Vector3.zero));
				insuranceCertificate.pd.tutorialShown = true;
			}
			
			this.iapInsurance = IAPItemMaster.insurancePack;

			int numLives = 0;
			if(this.iapInsurance != null)
			{
				Dictionary<Item, int> l = this.iapInsurance.data.GetItemsList();
	            // Keeps the quantity of the last item in the pack's list as the number of lives
	            // shown in the message.
	            foreach (Item key in l.Keys)
	            {
	                numLives = l[key];
	            }
			}

			string dialogMessage = string.Empty;

			if(insuranceCertificate.pd.quantity > 0)
			{
				mode = DialogMode.Certificate;
				if(GameSetup.chal.type == ChallengeType.Crash || GameSetup.chal.type == ChallengeType.Destroy)
					dialogMessage = StringExtensions.Format(I2.Loc.ScriptLocalization.Play_Insurance_CrashMore, Globals.Data.extraTimeInsurance, insuranceCertificate.pd.quantity);
				else
					dialogMessage = StringExtensions.Format(I2.Loc.ScriptLocalization.Play_Insurance_SaveMore, insuranceCertificate.pd.quantity);	
			}
			else
			{
				if(this.iapInsurance != null)
				{
					if(GameStore_Controller.ins.IsReady() || Application.isEditor)
					{
						mode = DialogMode.Purchase;
						if(GameSetup.chal.type == ChallengeType.Crash || GameSetup.chal.type == ChallengeType.Destroy)
							dialogMessage = StringExtensions.Format(I2.Loc.ScriptLocalization.Play_Insurance_CrashIAP, numLives, this.iapInsurance.GetProviderData().price);	
						else
							dialogMessage = StringExtensions.Format(I2.Loc.ScriptLocalization.Play_Insurance_SaveIAP, numLives, this.iapInsurance.GetProviderData().price);
					}	
					else
					{
						yield return null;
						callback(DialogResponse.NO);
						yield break;
					}
				}
				else
				{
					yield return null;
					callback(DialogResponse.NO);
					yield break;
				}

			}

			// Opens with slow text and a one-second button delay and sends the Yes/No answer to
			// gameCallback. The angel or devil is then hidden by challenge type; Destroy hides
			// neither.
			InsuranceDialog.ins.Show(new string[]{dialogMessage}, DialogType.YESNO, gameCallback, true, 1, true);
		
			switch (GameSetup.chal.type) {
			case ChallengeType.Assassin:	
			case ChallengeType.Crash:		
				InsuranceDialog.ins.angel.SetActive(false);
				break;
			case ChallengeType.Save:		
			case ChallengeType.Survival:	
				InsuranceDialog.ins.devil.SetActive(false);
				break;
			}
		}
		else
			gameCallback(DialogResponse.NO);    
    }
    
    private void IAPInsuranceFailed (IAPItem iap, FailReason reason, string errorMessage)
    {
    	Debug.Log("Insurance purchase failed for reason "+reason+": "+errorMessage);
    	string str = "---";
    	switch(reason)
    	{
    		case FailReason.ALREADY_OWNED:
    			str = I2.Loc.ScriptLocalization.IAP_Error_AlreadyOwned;
    			AnalyticsComponent.Monetization("iap-try-problem/"+reason, 0);
    			break;
    		case FailReason.NO_IAP_SDK_CONFIGURED:
    			str = I2.Loc.ScriptLocalization.IAP_Error_NoIAPSDK;
    			AnalyticsComponent.Monetization("iap-try-problem/"+reason, 0);
    			break;
    		case FailReason.MISSING_PRICE:
    			str = I2.Loc.ScriptLocalization.IAP_Error_MissingPrice;
    			AnalyticsComponent.Monetization("iap-try-problem/"+reason, 0);
    			break;
    		case FailReason.NOT_READY:
    			str = I2.Loc.ScriptLocalization.IAP_Error_NotReady;
    			AnalyticsComponent.Monetization("iap-try-problem/"+reason, 0);
    			break;	
    		default:
    			str = I2.Loc.ScriptLocalization.IAP_Error_Default;
    			AnalyticsComponent.Monetization("iap-fail/"+WWW.EscapeURL(errorMessage.Replace(" ", "-"))+"/"+iap.id, 0);
    			break;
    	}
    	// Both branches append the error text to the current message and bring back the Yes/No
    	// buttons.
    	if(mode == DialogMode.Purchase) //came from purchasing
            CacheResponseDialog(message.text+"\n"+str, DialogType.YESNO);
    	else			//came from already owned - this shouldn't happen
            CacheResponseDialog(message.text+"\n"+str, DialogType.YESNO);
    }

    private void IAPInsuranceSucceeded (IAPItem iap)
    {
    	AnalyticsComponent.Monetization("get-insurance-success", 0);
    	Log.iap("Insurance purchased from end-game dialog");
    	
    	int numLives = 0;
    	Dictionary<Item, int> l = iap.data.GetItemsList();
        foreach (Item key in l.Keys)
        {
            numLives = l[key];
        }

    	CacheResponseDialog(StringExtensions.Format(I2.Loc.ScriptLocalization.Play_Insurance_IAP_Success, numLives), DialogType.ALERT);
    }

    /// <summary>
    /// Only records the change; LateUpdate applies it on the next pass, so the store callbacks
    /// never touch the label or buttons directly.
    /// </summary>
    private void CacheResponseDialog (string text, DialogType type)
    {
        cachedResponseDialog = true;
        cachedType = type;
        cachedText = text;
    }
    void LateUpdate ()
    {
        if(cachedResponseDialog)
        {
            cachedResponseDialog = false;
            message.text = cachedText;
            SetStyle(cachedType);
        }
    }

    /// <summary>
    /// In Purchase mode, Yes leaves the dialog open with no buttons while the purchase runs, and
    /// the cached result brings back ALERT on success or YESNO on failure. In Certificate mode, Yes
    /// closes the dialog with YES.
    /// </summary>
    public override void OnButtonYes ()
    {
    	if(mode == DialogMode.Purchase)
    	{
    		AnalyticsComponent.Monetization("get-insurance-yes", 0);
    		Log.iap("get insurance from the dialog");
    		GameStore_Controller.ins.PurchaseStoreIAP(iapInsurance, IAPInsuranceSucceeded, IAPInsuranceFailed);
    		SetStyle(DialogType.NONE);
    	}
    	else
    	{
    		base.OnButtonYes();
    	}
    }
    /// <summary>
    /// The OK button, which is shown after a successful purchase, closes the dialog with YES.
    /// </summary>
    public override void OnButtonOk ()
    {
    	Debug.Log("I bet this is called");
    	base.OnButtonYes();
    }
}//-
