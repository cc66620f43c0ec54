/// <summary>
/// Formats seconds for the game timers.
/// </summary>
public static class TimeStrings
{
	// "m:ss"; negative times show as 0:00
	public static string ToTime(float seconds)
	{
		int total = seconds > 0f ? (int)seconds : 0;
		return (total / 60) + ":" + (total % 60).ToString("00");
	}
}
