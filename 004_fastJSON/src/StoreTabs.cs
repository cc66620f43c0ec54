/// <summary>
/// Store tabs by storeListId.
/// </summary>
public static class StoreTabs
{
	public const int Power = 1;
}
