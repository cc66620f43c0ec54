/// <summary>
/// Target platforms; Amazon is the only value listed here.
/// </summary>
public enum Platform
{
	Amazon
}
