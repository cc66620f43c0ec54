/// <summary>
/// Messages that mark when a challenge starts and when it ends.
/// </summary>
public enum GameMessages
{
	ChallengeStarted,
	ChallengeEnded
}
