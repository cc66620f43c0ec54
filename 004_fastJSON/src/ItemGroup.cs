/// <summary>
/// Store item group ids; POWER holds the same int as StoreTabs.Power.
/// </summary>
public static class ItemGroup
{
	public const int POWER = StoreTabs.Power;
}
