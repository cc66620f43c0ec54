using System.Collections;

/// <summary>
/// Game data is not downloaded: the masters keep what they loaded.
/// </summary>
public static class ServerDataManager
{
	public static IEnumerator UpdateGameData()
	{
		yield break;
	}
}
