/// <summary>
/// Play modes; Missions is an alias carrying Normal's value 0, so the two compare equal.
/// </summary>
public enum Mode
{
	Normal = 0,
	Infinite = 1,
	Replay = 2,
	Missions = Normal
}
