/// <summary>
/// Flags enum: each type is its own bit, so types can combine into masks.
/// </summary>
[System.Flags]
public enum ChallengeType
{
	Save = 1,
	Crash = 2,
	Assassin = 4,
	Destroy = 8,
	Survival = 16
}
