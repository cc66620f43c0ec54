/// <summary>
/// Three speed levels, valued 0 to 2 in declaration order.
/// </summary>
public enum SpeedType
{
	Slow,
	Normal,
	Fast
}
