/// <summary>
/// Two rarity levels; Common is 0, the default value.
/// </summary>
public enum UsageRarity
{
	Common,
	Rare
}
