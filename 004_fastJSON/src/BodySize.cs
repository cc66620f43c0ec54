/// <summary>
/// Ordered from smallest to largest.
/// </summary>
public enum BodySize
{
	Small,
	Medium,
	Large,
	Special
}
