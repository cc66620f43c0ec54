/*
 * Fills in a mission-pack tile for one world. When the world is locked, it shows the stars needed
 * to unlock it. In every case it shows the earned/total star count, an angel or devil icon for
 * save or crash worlds, and the localized mission type text. A locked tile has its collider
 * disabled, so OnClick, which passes the world id to the menu manager, only reaches worlds that
 * are unlocked.
 */
using UnityEngine;

public class MissionPackTile : MonoBehaviour {

	public int worldId;
	public int missionPackNumber;
	public UILabel labelStars;
	public GameObject angel;
	public GameObject devil;
	public UILabel unlockText;
	public UILabel missionType1;
	public UILabel missionType2;
	public UISprite backgroundImage;
	public GameObject unlockStars;
	public UISprite spriteMissionPackNumber;

	// Use this for initialization
	void Start () {
		// A TESTING build treats every world as unlocked.
		if(ChallengeMaster.IsWorldUnlocked(worldId) || AppSettings.TESTING)
		{
			unlockText.gameObject.SetActive(false);
			backgroundImage.color = Color.white;
			unlockStars.SetActive(false);
		}
		else
		{
			unlockText.text = I2.Loc.ScriptLocalization.MissionTile_StarsToUnlock.Format(ChallengeMaster.starsToUnlockWorld[worldId]);
			this.collider.enabled = false;
			unlockStars.SetActive(true);
		}
		spriteMissionPackNumber.spriteName = "numbers/mission-pack-" + missionPackNumber + ".psd";
		int total, earned;
		ChallengeMaster.CountStarsInWorld(worldId, out earned, out total);
		// For example, 7 stars earned out of 12 available shows "7/12".
		labelStars.text = earned + "/" + total;
		
		angel.SetActive(ChallengeMaster.IsWorldTypeSave(worldId));
		// The devil takes the opposite state of the angel, so exactly one of them is visible.
		devil.SetActive(!angel.activeSelf);
		
		string term = ChallengeMaster.IsWorldTypeSave(worldId)? "MissionTile_MissionTypeSave": "MissionTile_MissionTypeCrash";
		I2.Loc.Localize loc = missionType1.gameObject.GetComponent<I2.Loc.Localize>();
		// Both labels get the same term, matching the text LocalizeMissionTypeLabel writes right
		// after.
		loc.Term = term;
		
		I2.Loc.Localize loc2 = missionType2.gameObject.GetComponent<I2.Loc.Localize>();
		loc2.Term = term;
		
		LocalizeMissionTypeLabel();
	}
	
	public void LocalizeMissionTypeLabel()
	{
		if(ChallengeMaster.IsWorldTypeSave(worldId))
		{
			missionType1.text = I2.Loc.ScriptLocalization.MissionTile_MissionTypeSave;
			missionType2.text = I2.Loc.ScriptLocalization.MissionTile_MissionTypeSave;
		}
		else
		{
			missionType1.text = I2.Loc.ScriptLocalization.MissionTile_MissionTypeCrash;
			missionType2.text = I2.Loc.ScriptLocalization.MissionTile_MissionTypeCrash;
		}
	}
	
	void OnClick()
	{
		MenuGameManager.i.OnWorldSelected(worldId);
	}
}
