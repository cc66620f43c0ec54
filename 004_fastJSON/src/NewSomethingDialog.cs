/*
 * Announces something newly unlocked with a title, an optional sprite and an arrow and halo that
 * point at a world position. Show chooses the title by type, sets the sprite and opens an ALERT
 * with slow text and a two-second button delay. The arrow and halo stay hidden until CallInDone
 * places them, and PreCallOut hides them before the slide-out.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dialog/NewSomethingDialog Dialog")]
public class NewSomethingDialog : DialogHelper 
{
    private static NewSomethingDialog ins;
    public UISprite image;
    public UILabel title;
    public GameObject arrow;
	public GameObject halo;
	public GameObject imageContainer;
	
	private Vector3 pointTo;
	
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
    public static void Show (Vector3 pointTo, string text, string spriteName, float spriteScale, int type, bool showImage, DialogResponseDelegate callback)
    {
    	
    	// Types 0, 1 and 2 select the title; any other value keeps the previous title.
    	if(type == 0)
    		ins.title.text = "new vehicle";
    	else if(type == 1)
  			ins.title.text = I2.Loc.ScriptLocalization.Dialog_Title_NewPower;
  		else if(type == 2)
    		ins.title.text = "unlocked_text";
  		// MakePixelPerfect resets the title to its native size, so the 1.3 enlargement for type 2
  		// does not build up across calls.
  		ins.title.MakePixelPerfect();
  		if(type == 2)
  			ins.title.transform.localScale *= 1.3f;
    	
		ins.pointTo = pointTo;
		
		// A name found in the atlas neither as given nor with ".psd" leaves the image's previous
		// sprite and visibility unchanged.
		if(spriteName == null)
			ins.image.gameObject.SetActive(false);
		else if(ins.image.atlas.GetSprite(spriteName)!=null)
		{
			ins.image.spriteName = spriteName;
			ins.image.gameObject.SetActive(true);
		}
		else if(ins.image.atlas.GetSprite(spriteName+".psd")!=null)
		{
			ins.image.spriteName = spriteName+".psd";
			ins.image.gameObject.SetActive(true);
		}
			
		// Resets to native size before scaling, so a spriteScale of 0.5 always gives half the
		// native size.
		ins.image.MakePixelPerfect();
		ins.image.transform.localScale *= spriteScale;
		
        ins.Show(new string[]{text}, DialogType.ALERT, callback, true, 2);
        ins.arrow.gameObject.SetActive(false);
        ins.halo.gameObject.SetActive(false);
        if(!showImage)
        	ins.image.gameObject.SetActive(false);
    }
    #endregion
    #region OVERRIDES
    public override void CallInDone (EZAnimation anim)
    {
    	base.CallInDone(null);
    	
    	ins.pointTo.z = 0;
    	ins.arrow.gameObject.SetActive(true);
    	ins.halo.gameObject.SetActive(true);
    	ins.halo.transform.position = pointTo;
    	
    	// Places the arrow 0.3 units short of the target along the line from the origin and turns
    	// it to that line's angle; a target at (0, 2) gives the arrow a position of (0, 1.7) and a
    	// 90 degree rotation.
    	Vector3 p = pointTo;
    	p -= pointTo.normalized *0.3f;
    	
        ins.arrow.transform.position = p;
        arrow.transform.rotation = Quaternion.identity;
        ins.arrow.transform.Rotate(0, 0, Mathf.Atan2(pointTo.y, pointTo.x)*Mathf.Rad2Deg);
    }
    
    public override void PreCallOut (EZAnimation anim)
    {
    	arrow.gameObject.SetActive(false);
    	halo.gameObject.SetActive(false);
    }
    #endregion
}//-
