/*
 * Shows a challenge's objective as an ALERT dialog, with a header sprite matching the challenge
 * type, an optional target image and the angel or devil figure.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dialog/Objective Dialog")]
public class ObjectiveDialog : DialogHelper 
{
    private static ObjectiveDialog ins;
    public UISprite image;
    public UISprite headerBackground;
    public GameObject angel;
	public GameObject devil;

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
    public static void Show (Challenge chal, string text, string targetName, DialogResponseDelegate callback)
    {
    	bool isFirstTime = chal.mpd.nbTimesPlayed == 0;
    	bool delayButtons = false;
    	if(Application.isEditor)
            	delayButtons = false;
        float delayButtonsDelay = (GameSetup.playMode == Mode.Replay) ? 2 : 1;
    	
    	// Challenge types outside these cases keep the previous header sprite.
    	switch(chal.type)
    	{
    		case ChallengeType.Assassin:
    			ins.headerBackground.spriteName = "header save buses";
    			break;
    		case ChallengeType.Crash:
    		case ChallengeType.Destroy:
    			ins.headerBackground.spriteName = "header crash";
    			break;
    		case ChallengeType.Save:
    			ins.headerBackground.spriteName = "header save";
    			break;
    		case ChallengeType.Survival:
    			ins.headerBackground.spriteName = "header survival";
    			break;    			
    	}
    	// Resizes the header to the native size of the sprite just chosen.
    	ins.headerBackground.MakePixelPerfect();
    	
    	// A null targetName keeps the old sprite, and the image is hidden after Show.
    	if(targetName!=null)
    	{
	    	ins.image.spriteName = targetName;
	    	ins.image.MakePixelPerfect();
    	}
    	
    	// Runs before the angel, the devil and the image are shown or hidden, since Show
    	// reactivates the root only.
    	ins.Show(new string[]{text}, DialogType.ALERT, callback, delayButtons, delayButtons ? delayButtonsDelay : 0);

    	// Other challenge types leave the angel and devil as the previous call set them.
    	switch (chal.type) {
		case ChallengeType.Assassin:	
		case ChallengeType.Crash:		
		case ChallengeType.Destroy:	
			ins.angel.SetActive(false);
			ins.devil.SetActive(true);
			break;
		case ChallengeType.Save:		
		case ChallengeType.Survival:	
			ins.devil.SetActive(false);
			ins.angel.SetActive(true);
			break;
		}
    	
    	ins.image.gameObject.SetActive(targetName != null);
    }
    #endregion
}//-
