/*
 * Pairs a car's fixed spec with its saved player state and answers collection, unlock and upgrade
 * questions from both. The unlock rules are tried in a fixed order and the first one met wins;
 * Collect records the car's place in the collected order. Upgrades are looked up in ItemMaster by
 * the spec's powerId.
 */
using System;

public class CarDefinition
{
	public CarSpec data;
	public CarPlayerData pd;

	public CarDefinition(CarSpec data, CarPlayerData pd)
	{
		this.data = data;
		this.pd = pd;
	}

	public bool isInShowRoom
	{
		// Stalls count from 1; 0 means the car is not in the showroom.
		get { return pd.showroomStallNumber > 0; }
	}

	/// <summary>
	/// A collectible car not yet collected whose unlock rule is met: 3 stars on its level, enough
	/// stars, a stat reached, or enough days since install.
	/// </summary>
	public bool readyToCollect
	{
		get
		{
			if (pd.collected || !data.collectible) return false;
			if (data.startsUnlocked) return true;
			if (!string.IsNullOrEmpty(data.levelUnlock))
			{
				Challenge c = ChallengeMaster.GetChallengeById(data.levelUnlock);
				if (c != null && c.mpd.starsEarned >= 3) return true;
			}
			if (data.starsUnlock > 0 && PlayerData.starsEarned >= data.starsUnlock) return true;
			if (!string.IsNullOrEmpty(data.statUnlock))
			{
				// Matched case-insensitively; Enum.Parse throws when the name is not a StatType.
				StatType st = (StatType)Enum.Parse(typeof(StatType), data.statUnlock, true);
				if (PlayerData.i.GetStat(st).totalValue >= data.statUnlockValue) return true;
			}
			if (data.retentionUnlockSeq > 0 && PlayerData.i.daysSinceInstall >= data.retentionUnlockSeq) return true;
			return false;
		}
	}

	public void Collect()
	{
		if (pd.collected) return;
		pd.collected = true;
		// collected is set first, so the count includes this car: the first car collected gets 1.
		pd.collectedSequence = CarDefinitionMaster.GetCollectedCarsCount();
	}

	public string GetUnlockReason()
	{
		if (data.startsUnlocked) return string.Empty;
		if (!string.IsNullOrEmpty(data.levelUnlock))
		{
			Challenge c = ChallengeMaster.GetChallengeById(data.levelUnlock);
			// world counts from 0 and is shown counting from 1.
			if (c != null) return "Completed pack " + (c.data.world + 1) + " level " + c.GetMissionNumber();
		}
		if (data.starsUnlock > 0) return "Collected " + data.starsUnlock + " stars";
		// E.g. statUnlock CASH_EARNED with value 500 reads "500 cash earned".
		if (!string.IsNullOrEmpty(data.statUnlock)) return data.statUnlockValue + " " + data.statUnlock.Replace('_', ' ').ToLower();
		if (data.retentionUnlockSeq > 0) return "Played " + data.retentionUnlockSeq + " days";
		return string.Empty;
	}

	public bool HasUpgrades()
	{
		return !string.IsNullOrEmpty(data.powerId) && ItemMaster.GetItemProgression(data.powerId).Count > 0;
	}

	public bool HasUpgradeAvailable()
	{
		return ItemMaster.HasNonOwnedItemInProgression(data.powerId);
	}

	/// <summary>
	/// The "-N" of the last owned upgrade, 0 when none is owned.
	/// </summary>
	public int CurrentUpgradeLevel()
	{
		// Any negative index becomes 0.
		return Math.Max(0, ItemMaster.GetLastOwnedPowerIndex(data.powerId));
	}
}
