/// <summary>
/// Kind of bonus pickup; its value is the pickup's sprite frame.
/// </summary>
public enum BonusType
{
}
