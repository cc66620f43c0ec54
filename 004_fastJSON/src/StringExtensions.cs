/// <summary>
/// Lets a format string call Format on itself, passing to string.Format.
/// </summary>
public static class StringExtensions
{
	public static string Format(this string format, params object[] args)
	{
		return string.Format(format, args);
	}
}
