/*
 * Acts as a map icon in the unlimited menu. On start it looks up the map's first challenge. If
 * that challenge is force-unlocked, the icon hides the lock, shows a "new" badge until a best
 * score above zero exists, and tints the icon and border white; otherwise they are grayed out. A
 * click plays a button sound and hands the icon to the menu manager, and focus toggles a glow.
 */
using UnityEngine;

public class UnlimitedIconDef : MonoBehaviour {

	public UISprite iconImage
	{
		get
		{
			return transform.Find("image").GetComponent<UISprite>();
		}
	}
	
	public string thumbSpriteName;
	public LevelData.Level level;
	public UISprite icon;
	public UISprite spriteLock;
	public UISprite spriteNew;
	public UISprite spriteBorder;
	public UISprite spriteGlow;
	
	void Awake()
	{
		spriteGlow.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		Challenge c = ChallengeMaster.GetFirstChallengeOnMap(level, 90);
		if(c.mpd.forceUnlocked)
		{
			spriteLock.gameObject.SetActive(false);
			if(c.mpd.bestScore > 0)
			{
				spriteNew.gameObject.SetActive(false);
			}
			else
			{
				spriteNew.gameObject.SetActive(true);
			}
			icon.color = Color.white;
			spriteBorder.color = Color.white;
		}
		else
		{
			spriteNew.gameObject.SetActive(false);
			icon.color = Color.gray;
			spriteBorder.color = Color.gray;
		}
		
	}
	
	public void OnClick()
	{
		SolvaRaAudioManager.PlayButton();
		UnlimitedMenuManager.ins.OnSelectMap(this);
	}
	
	public void OnFocus()
	{
		spriteGlow.gameObject.SetActive(true);
	}
	
	public void OnUnfocus()
	{
		spriteGlow.gameObject.SetActive(false);
	}
}
