/// <summary>
/// Pairs a challenge's static data with the player's saved mission state. Unlocking comes only from
/// the saved force flag.
/// </summary>
public class Challenge
{
	public static class PlayMode
	{
		public const Mode World = Mode.Normal;
	}

	public ChallengeData data;
	public MissionPlayerData mpd;

	public Challenge(ChallengeData data, MissionPlayerData mpd)
	{
		this.data = data;
		this.mpd = mpd;
	}

	public ChallengeType type
	{
		get { return data.type; }
	}

	public bool IsUnlocked()
	{
		return mpd.forceUnlocked;
	}

	public bool IsCrash()
	{
		return type == ChallengeType.Assassin || type == ChallengeType.Crash || type == ChallengeType.Destroy;
	}

	public bool IsSave()
	{
		return !IsCrash();
	}

	public int StarsEarned(int score)
	{
		return data.StarsEarned(score);
	}

	public int GetMissionNumber()
	{
		// IndexOf gives -1 when the challenge is absent, which numbers it 0. The third challenge
		// of its world gives 3.
		return ChallengeMaster.GetChallengesByWorld(data.world).IndexOf(this) + 1;
	}
}
