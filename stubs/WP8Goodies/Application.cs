// Stand-in for the WP8Goodies plug-in's Application: prints the store review it is asked to open.
namespace WP8Goodies
{
	public static class Application
	{
		public static void ReviewAppInMarket()
		{
			UnityEngine.Debug.Log("WP8Goodies: ReviewAppInMarket");
		}
	}
}
