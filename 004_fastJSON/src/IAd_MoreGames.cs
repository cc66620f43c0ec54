/// <summary>
/// Ad network that can open a more-games page for a named placement.
/// </summary>
public interface IAd_MoreGames : IAdNetwork {
	void ShowMoreGames(string placement);
}
