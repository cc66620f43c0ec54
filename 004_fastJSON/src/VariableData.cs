using System;

[Serializable]
public class VariableData
{
	public float explosionRadius = 0.9f;
	public float explosionPower = 4f;
	public float explosionForce = 200f;
	public int moneyPerExplosion_Normal = 10;
	public int moneyPerExplosion_AssassinTarget = 10;
	public int moneyPerSave = 10;
	public int moneyPerSave_Unlimited = 10;
	public int moneyPerBonus = 10;
	public int moneyPerCloseCall = 8;
	public int moneyPerChainReactionLevel = 10;
	public int moneyPerSavingStreakLevel = 10;
	/// <summary>
	/// Used as a divisor in spawn weighting, so it must be above zero.
	/// </summary>
	public float rareCarChance = 0.02f;		//Default: 1/50
	public int extraTimeInsurance = 10;
	public int coinsForVideo = 1000;		//How many coins you get for watching a video
	public bool showLaunchAds = true;		//determines if interstitial video ad is played at launch
	public int rateWinCohortBFirstTrigger = 20;	//what was the old level that triggered the Rate app Win Cohort
	public int rateWinCohortBSecondTrigger = 40;	//what level is now triggering CohortB rateApp for users who played an older version of the game
	
	public VariableData(){
	}
}
